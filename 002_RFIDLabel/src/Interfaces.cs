using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows.Forms;

namespace RFIDLabel
{
    /// <summary>
    /// Interface for element editor dialogs
    /// </summary>
    public interface IElementEditor
    {
        /// <summary>
        /// Gets or sets the element being edited
        /// </summary>
        ILabelElement Element { get; set; }

        /// <summary>
        /// Shows the editor dialog
        /// </summary>
        /// <param name="owner">The owner form</param>
        /// <returns>Dialog result</returns>
        DialogResult ShowEditor(IWin32Window owner);

        /// <summary>
        /// Applies changes to the element
        /// </summary>
        void ApplyChanges();

        /// <summary>
        /// Resets the editor to its default state
        /// </summary>
        void Reset();
    }

    /// <summary>
    /// Interface for element factory
    /// </summary>
    public interface IElementFactory
    {
        /// <summary>
        /// Creates a new element of the specified type
        /// </summary>
        /// <param name="elementType">The element type</param>
        /// <returns>A new element instance</returns>
        ILabelElement CreateElement(string elementType);

        /// <summary>
        /// Gets a list of supported element types
        /// </summary>
        /// <returns>List of element type names</returns>
        List<string> GetSupportedTypes();

        /// <summary>
        /// Registers a custom element type
        /// </summary>
        /// <param name="elementType">The element type name</param>
        /// <param name="creator">Function that creates instances of the element</param>
        void RegisterElementType(string elementType, Func<ILabelElement> creator);
    }

    /// <summary>
    /// Represents a printable label document
    /// </summary>
    public interface ILabelDocument
    {
        /// <summary>
        /// Gets or sets the document ID
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets or sets the document title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the width in millimeters
        /// </summary>
        float WidthInMm { get; set; }

        /// <summary>
        /// Gets or sets the height in millimeters
        /// </summary>
        float HeightInMm { get; set; }

        /// <summary>
        /// Gets the list of elements contained in this document
        /// </summary>
        List<ILabelElement> Elements { get; }

        /// <summary>
        /// Gets or sets the printer to use
        /// </summary>
        string Printer { get; set; }

        /// <summary>
        /// Gets or sets the printer type (Windows GDI or ZMPCL)
        /// </summary>
        PrinterType PrinterType { get; set; }

        /// <summary>
        /// Gets or sets print speed for ZMPCL printers
        /// </summary>
        int PrintSpeed { get; set; }

        /// <summary>
        /// Gets or sets print darkness for ZMPCL printers
        /// </summary>
        int Darkness { get; set; }

        // Default print settings
        int  DefaultPrintQuantity { get; set; }
        /// <summary>
        /// The interface ties none of these defaults together and bounds none of their values.
        /// Checks for zero, negative or empty values fall to implementers and callers. Adding a
        /// member here requires every implementing class to supply it.
        /// </summary>
        int  DefaultPrintCopies { get; set; }
        bool DefaultCopiesFromField { get; set; }
        string DefaultCopiesFieldName { get; set; }
        bool DefaultUpdateData { get; set; }



        /// <summary>
        /// Adds an element to the document
        /// </summary>
        /// <param name="element">The element to add</param>
        void AddElement(ILabelElement element);

        /// <summary>
        /// Removes an element from the document
        /// </summary>
        /// <param name="element">The element to remove</param>
        void RemoveElement(ILabelElement element);

        /// <summary>
        /// Creates a deep clone of this document
        /// </summary>
        /// <returns>A cloned document</returns>
        ILabelDocument Clone();

        /// <summary>
        /// Serializes this document to JSON
        /// </summary>
        /// <returns>JSON object representation</returns>
        JObject Serialize();

        /// <summary>
        /// Deserializes JSON to populate this document
        /// </summary>
        /// <param name="obj">JSON object to deserialize from</param>
        /// <returns>True if successful</returns>
        bool Deserialize(JObject obj);
    }

    /// <summary>
    /// Represents an element in a label (text, barcode, image, etc.)
    /// </summary>
    public interface ILabelElement
    {
        /// <summary>
        /// Gets or sets the element ID
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets or sets the element name/label
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the location in millimeters from the top-left corner of the label
        /// </summary>
        PointF LocationInMm { get; set; }

        /// <summary>
        /// Gets or sets the size in millimeters
        /// </summary>
        SizeF SizeInMm { get; set; }

        /// <summary>
        /// Gets or sets the rotation angle in degrees (0, 90, 180, or 270)
        /// </summary>
        int Rotation { get; set; }

        /// <summary>
        /// Gets or sets whether the element is visible
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets whether this element should NOT be printed (but still shown in editor)
        /// </summary>
        bool DoNotPrint { get; set; }

        /// <summary>
        /// Gets or sets the Z-order index (higher values are drawn on top)
        /// </summary>
        int ZIndex { get; set; }

        /// <summary>
        /// Gets or sets whether the element is locked from editing
        /// </summary>
        bool Locked { get; set; }

        /// <summary>
        /// Gets or sets the reference to the parent document
        /// </summary>
        LabelDocument ParentDocument { get; set; }

        /// <summary>
        /// Gets the data binding configuration
        /// </summary>
        LabelDataSource DataSource { get; set; }

        /// <summary>
        /// Gets the bounding rectangle of the element in millimeters
        /// </summary>
        /// <returns>Bounding rectangle</returns>
        RectangleF GetRotatedBounds();

        /// <summary>
        /// Creates a deep clone of this element
        /// </summary>
        /// <returns>A cloned element</returns>
        ILabelElement Clone();

        /// <summary>
        /// Serializes this element to JSON
        /// </summary>
        /// <returns>JSON object representation</returns>
        JObject Serialize();

        /// <summary>
        /// Deserializes JSON to populate this element
        /// </summary>
        /// <param name="obj">JSON object to deserialize from</param>
        /// <returns>True if successful</returns>
        bool Deserialize(JObject obj);

        /// <summary>
        /// Begins batch update mode, deferring notifications until EndUpdate
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// Ends batch update mode, optionally triggering notification
        /// </summary>
        /// <param name="notify">Whether to notify listeners of changes</param>
        void EndUpdate(bool notify);
    }

    /// <summary>
    /// Interface for printing label documents
    /// </summary>
    public interface ILabelPrinter
    {
        /// <summary>
        /// Prints a label document
        /// </summary>
        /// <param name="document">The document to print</param>
        /// <param name="copies">Number of copies</param>
        /// <returns>True if printing was successful</returns>
        bool Print(ILabelDocument document, int copies = 1);

        /// <summary>
        /// Prints a label document with a preview dialog
        /// </summary>
        /// <param name="document">The document to preview</param>
        void PrintPreview(ILabelDocument document);

        /// <summary>
        /// Gets available printers on the system
        /// </summary>
        /// <returns>List of printer names</returns>
        List<string> GetAvailablePrinters();

        /// <summary>
        /// Sets the default printer
        /// </summary>
        /// <param name="printerName">The printer name</param>
        /// <returns>True if successful</returns>
        bool SetDefaultPrinter(string printerName);
    }

    /// <summary>
    /// Interface for label templates
    /// </summary>
    public interface ILabelTemplate
    {
        /// <summary>
        /// Gets or sets the template name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the template description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the standard label width in millimeters
        /// </summary>
        float Width { get; set; }

        /// <summary>
        /// Gets or sets the standard label height in millimeters
        /// </summary>
        float Height { get; set; }

        /// <summary>
        /// Creates a document based on this template
        /// </summary>
        /// <returns>A new document based on this template</returns>
        ILabelDocument CreateDocument();

        /// <summary>
        /// Saves this template to a file
        /// </summary>
        /// <param name="filePath">The file path</param>
        /// <returns>True if successful</returns>
        bool Save(string filePath);

        /// <summary>
        /// Loads this template from a file
        /// </summary>
        /// <param name="filePath">The file path</param>
        /// <returns>True if successful</returns>
        bool Load(string filePath);
    }

    /// <summary>
    /// No values are given explicitly, so members number from Grayscale = 0 in declaration order.
    /// Inserting or reordering members shifts the value of every later member and of anything
    /// stored as an integer. Renaming one changes the string Enum.ToString returns and Enum.Parse
    /// expects, including the lower-case originalImage.
    /// </summary>
    public enum ImageProcessingenum
    {
        Grayscale,
        BlackWhite,
        BlackWhiteF,
        HalfTone,
        HalfToneoptimization,
        HalfTonetexture,
        HalfToneBayer,
        HalfToneFloydSteinberg,
        /// <summary>
        /// This is the last member, with value 8. New members belong after it so existing values
        /// keep their numbers.
        /// </summary>
        originalImage
    }
    /// <summary>
    /// Numbered from Horizontal = 0. Any switch over this enum has to cover both members.
    /// </summary>
    public enum RulerOrientation
    {
        Horizontal,
        Vertical
    }
    /// <summary>
    /// Defines the shape of the label for contour cutting
    /// </summary>
    public enum LabelShape
    {
        /// <summary>
        /// Rounded corners
        /// </summary>
        RoundRectangle,

        /// <summary>
        /// Sharp corners
        /// </summary>
        Rectangle,

        /// <summary>
        /// Circular shape
        /// </summary>
        Circle
    }
}
