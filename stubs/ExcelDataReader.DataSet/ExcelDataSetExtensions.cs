// Stand-in for the ExcelDataReader.DataSet package, which no registry here serves: the
// AsDataSet extension and its two configuration classes, reading every sheet through the
// served ExcelDataReader package into a DataTable named after the sheet.
using System;
using System.Collections.Generic;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>
    /// Settings for the whole workbook.
    /// </summary>
    public class ExcelDataSetConfiguration
    {
        /// <summary>
        /// Gives the settings of each sheet; null means the defaults.
        /// </summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    /// <summary>
    /// Settings for one sheet.
    /// </summary>
    public class ExcelDataTableConfiguration
    {
        /// <summary>
        /// When true the first row gives the column names; otherwise columns are Column0, Column1...
        /// </summary>
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            var dataSet = new DataSet();
            reader.Reset();
            do
            {
                var tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                dataSet.Tables.Add(ReadTable(reader, tableConfiguration.UseHeaderRow));
            }
            while (reader.NextResult());
            return dataSet;
        }

        private static DataTable ReadTable(IExcelDataReader reader, bool useHeaderRow)
        {
            var rows = new List<object[]>();
            int width = 0;
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                rows.Add(values);
                width = Math.Max(width, values.Length);
            }

            var table = new DataTable(reader.Name);
            int first = 0;
            var names = new HashSet<string>();
            for (int i = 0; i < width; i++)
            {
                string name = "Column" + i;
                if (useHeaderRow && rows.Count > 0 && i < rows[0].Length && rows[0][i] != null && Convert.ToString(rows[0][i]) != "")
                    name = Convert.ToString(rows[0][i]);
                string unique = name;
                for (int n = 1; !names.Add(unique); n++) unique = name + "_" + n;
                table.Columns.Add(unique, typeof(object));
            }
            if (useHeaderRow && rows.Count > 0) first = 1;

            for (int r = first; r < rows.Count; r++)
            {
                var row = table.NewRow();
                for (int i = 0; i < rows[r].Length; i++)
                    row[i] = rows[r][i] ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
