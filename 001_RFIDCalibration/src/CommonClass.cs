/*
 * Collects printer and RFID helpers for the calibration tool. USB printer interfaces are found
 * through SetupAPI and the registry, and spooler printers through EnumPrinters plus an optional
 * ini file; each list is sorted by name. When asked, GetPrinterDrivers gets each printer's
 * resolution from CheckPrinterDpi, which runs PrinterDpiT.ThreadEntry on a new thread and waits up
 * to five seconds on the shared static dpiCheckDone event, so overlapping calls would share that
 * one event. The device path found for a USB printer is the path SendBytestoPrinterNoDriver opens
 * to write raw bytes. Other helpers pick a local IPv4 address, read a port's address, test
 * listeners, label TIDs, filter keys and log.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
namespace RFIDCalibration
{
    public class CommonClass
	{
		/// <summary>
		/// GetPrinterDrivers checks this with StartsWith("zh") to choose Chinese or English status
		/// text, so values such as "zh-CN" also select Chinese.
		/// </summary>
		public static string LabelSoftLanguage="zh";
		public static bool rfidshowchipname = true;
        // Message box captions: warning (questions before a test print), information (after a
        // test print) and error.
        public static string warningCaption = "Warning";
        public static string informationCaption = "Information";
        public static string errorCaption = "ERROR";
        public static Encoding softwareEncoding = Encoding.UTF8;
		public static List<PrinterUSBINFO> usbprinterslist;
        /// <summary>
        /// CheckPrinterDpi looks up fallback resolutions here by the columns "brandname" and
        /// "printerdpi". The table is created without columns, so until those columns and rows are
        /// added the lookup throws and that exception is swallowed.
        /// </summary>
        public static DataTable PrinterDpiTable = new DataTable("PrinterDpiTable");
        /// <summary>
        /// Comma-separated list that Checkifneedverify matches against printer names without regard
        /// to letter case; empty entries are dropped when it is split.
        /// </summary>
        public static string printerBrands = "bixolon,hanyin,argox,zebra,printronix,tvs,b-and-c,datamax,posiflex,rhinolink,godex,citizen,schattheiss,custom";
        /// <summary>
        /// Set to "" by the static constructor. Until it is assigned, the ini path in
        /// GetPrinterDrivers becomes "\notwindrvprinter.ini", which resolves from the root of the
        /// current drive.
        /// </summary>
        public static string ProgramDataPath;
        /// <summary>
        /// Base folder for the RFID log written by saveToRFIDlogFile. While it is "", the log
        /// folder resolves to "\logs\records\" on the current drive.
        /// </summary>
        public static string currentDirectory;
        public static string configFilename;
		[Serializable]
		public struct PrinterUSBINFO{
			public string printername;
			public string printerport;
			public string printermbsn;
			public string printerdevpath;
		}
		[Serializable]
		public struct PrinterDriverINFO{
			public string printername;
			public string printerport;
			public string printerstatus;
			public int printerdpi;
			public int printSpeed;
			public int printDarkness;
			public bool labelhavegap;
			public Int16 pageDirection;
			public string printerdevpath;
		}
        [DllImport("kernel32.dll",SetLastError = true)]
        public static extern IntPtr CreateFile(
            string FilePathName,    //文件路径
            uint DesiredAccess,     //访问模式(读/写)
            uint ShareMode,         //共享模式
            uint SecurityAttributes,//安全属性指针
            uint CreationDisposition,//创建opened方式
            uint FlagsAndAttributes,//文件属性  
            int hTemplateFile       //用于复制文件句柄
        );
        [DllImport("kernel32.dll",SetLastError = true)]
        public static extern Int32 CloseHandle
        (
            IntPtr hObject     //  handle to object
        );
        ///   <summary>   
        ///   获得所有连接的打印机   
        ///   </summary>   
        ///   <returns>所有连接的打印机的列表</returns>   
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<PrinterUSBINFO> GetUSBPrinters()
		{
			// The list is returned even when enumeration fails partway, so callers receive
			// whatever entries were collected before the failure, possibly none.
			List<PrinterUSBINFO> plist=new List<PrinterUSBINFO>();
            try{
                Guid deviceGUID ;
                deviceGUID = new Guid("{48d1b83c-35a7-4967-aacc-9662b6cb2634}");
                //获取设备的CLASS信息集合  
                IntPtr _hidHandle = UsbPrinterClass.SetupDiGetClassDevs(ref deviceGUID, 0, IntPtr.Zero, (UsbPrinterClass.DIGCF.DIGCF_PRESENT | UsbPrinterClass.DIGCF.DIGCF_DEVICEINTERFACE));
                if (_hidHandle == UsbPrinterClass.INVALID_HANDLE_VALUE) {
                    return plist;
                }
                int deviceIndex = 0;
                int RequiredSize = 0;
                ArrayList pathobj=new ArrayList();
                // Walks interface indexes 0, 1, 2 and so on until SetupDiEnumDeviceInterfaces
                // reports no more items. A failed detail call also ends the walk early.
                while (true)
                {
                    UsbPrinterClass.SP_DEVICE_INTERFACE_DATA deviceInfoData = new UsbPrinterClass.SP_DEVICE_INTERFACE_DATA();
                    deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
                    //获取设备信息集合里的设备信息，并存储到DeviceInfoData中;  
                    if (! UsbPrinterClass.SetupDiEnumDeviceInterfaces(_hidHandle, IntPtr.Zero, ref deviceGUID, (uint)deviceIndex, ref deviceInfoData)){
                        break;
                    }

                    UsbPrinterClass.SP_DEVINFO_DATA mDataid = new UsbPrinterClass.SP_DEVINFO_DATA();
                    //首次运行,获得设备路径保存的char[]的大小  
                    UsbPrinterClass.SetupDiGetDeviceInterfaceDetail(_hidHandle, ref deviceInfoData, IntPtr.Zero, 0, ref RequiredSize, mDataid);
                    //分配内存  
                    IntPtr detailDataBuffer = Marshal.AllocHGlobal(RequiredSize);

                    //赋值给cbsize  
                    UsbPrinterClass.SP_DEVICE_INTERFACE_DETAIL_DATA detailData = new UsbPrinterClass.SP_DEVICE_INTERFACE_DETAIL_DATA();
                    // cbSize must describe the fixed header structure rather than the whole
                    // buffer; the detail call checks this value before it writes the path.
                    detailData.cbSize = Marshal.SizeOf(typeof(UsbPrinterClass.SP_DEVICE_INTERFACE_DETAIL_DATA));
                    Marshal.StructureToPtr(detailData, detailDataBuffer, false);//将设备详细信息封送到非托管状态  

                    //获取设备详细信息  
                    if (UsbPrinterClass.SetupDiGetDeviceInterfaceDetail(_hidHandle, ref deviceInfoData, detailDataBuffer,RequiredSize, ref RequiredSize, mDataid) == false){
                        Marshal.FreeHGlobal(detailDataBuffer);
                        break;
                    }

                    //获取设备路径  
                    string pathName = Marshal.PtrToStringAuto(IntPtr.Add(detailDataBuffer, 4));
                    Marshal.FreeHGlobal(detailDataBuffer);
                    // Only interface paths that contain the lowercase text "print" are kept. The
                    // match is case-sensitive.
                    if(pathName.IndexOf("print")!=-1){
                        pathobj.Add(pathName);
                    }
                    deviceIndex++;
                }
                UsbPrinterClass.SetupDiDestroyDeviceInfoList(_hidHandle);
                for (int i=0;i<pathobj.Count;i++)
                {
                    // Builds a path under HKLM from the device path so the device's "Device
                    // Parameters" key can be read for its current device name and port number.
                    string USBPRINT_Path="SYSTEM"+ @"\CurrentControlSet\Enum\USB\" + pathobj[i].ToString().Replace(@"\{",@"#") + @"\Device Parameters";
                    try{
                        RegistryKey USBPRINT_Key = Registry.LocalMachine.OpenSubKey(USBPRINT_Path);
                        // If the key or either value is missing, a NullReferenceException is
                        // thrown and the empty catch below silently drops that one device, while
                        // the other devices are still processed.
                        string mPrintPNUM=USBPRINT_Key.GetValue("CurrentDevice").ToString();
                        // The value is padded to four digits, so a PortNumber of 1 becomes
                        // "Port_#0001".
                        string PortNum = @"Port_#" + string.Format("{0:0000}", USBPRINT_Key.GetValue("PortNumber"));
                        string IDNum = pathobj[i].ToString().Split(new string[]{"#"},StringSplitOptions.None)[2];
                        CommonClass.PrinterUSBINFO u = new PrinterUSBINFO();
                        u.printerdevpath=pathobj[i].ToString();
                        // The struct fields start as null, and null += s yields s, so these lines
                        // simply assign the values.
                        u.printername += mPrintPNUM;
                        u.printerport += PortNum;
                        u.printermbsn += IDNum;
                        plist.Add(u);
                    }catch{

                    }
                }
                // Sorts by printername using culture-sensitive string comparison, so the order can
                // follow the current culture.
                plist.Sort(delegate(CommonClass.PrinterUSBINFO x, CommonClass.PrinterUSBINFO y){
                    return x.printername.CompareTo(y.printername);
                });

                return plist;
            }
            catch
            {
                return plist;
            }
		}

        ///   <summary>   
        ///   枚举打印机   
        ///   </summary>   
        ///   <returns>返回本机所有打印机</returns>   
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<PrinterDriverINFO> GetPrinterDrivers(int returnmode)
        {
            // Printers are kept when their name contains this text, or when Checkifneedverify
            // returns false for them.
            string exceptprinterfrist="";
            List<PrinterDriverINFO> plist=new List<PrinterDriverINFO>();
            try{
                PrinterClass.PRINTER_INFO_2[] StructPrinterInfo;
                uint pdwNeeded = 0;
                uint pcreturned = 0;
                // Sizing call: with no buffer it only reports the needed byte count in pdwNeeded.
                // The second call below then fills a buffer of exactly that size with level-2
                // printer records.
                PrinterClass.EnumPrinters(PrinterClass.PrinterEnumFlags.PRINTER_ENUM_LOCAL | PrinterClass.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS, null, 2, IntPtr.Zero,0, ref pdwNeeded, ref pcreturned);
                IntPtr pPrinterEnumBuffer = Marshal.AllocHGlobal((int)pdwNeeded);
                if( PrinterClass.EnumPrinters( PrinterClass.PrinterEnumFlags.PRINTER_ENUM_LOCAL | PrinterClass.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS ,null, 2, pPrinterEnumBuffer, pdwNeeded, ref pdwNeeded, ref pcreturned)){
                    saveToDebugFile(@"EnumPrinters pcreturned:"+pcreturned.ToString());
                    StructPrinterInfo=new PrinterClass.PRINTER_INFO_2[pcreturned];
                    // The records sit back to back at the start of the buffer, so each one is read
                    // at the base address plus i times the struct size. Their string pointers
                    // refer to data later in the same buffer, which stays allocated until after
                    // this loop.
                    long pos=pPrinterEnumBuffer.ToInt64();
                    for( int i=0; i<pcreturned; i++){
                        StructPrinterInfo[i]=(PrinterClass.PRINTER_INFO_2)Marshal.PtrToStructure( new IntPtr(pos), typeof(PrinterClass.PRINTER_INFO_2));
                        pos+=Marshal.SizeOf(typeof(PrinterClass.PRINTER_INFO_2));
                        if( StructPrinterInfo[i].pPrinterName.IndexOf(exceptprinterfrist)!=-1 || Checkifneedverify(StructPrinterInfo[i].pPrinterName)==false){
                            // A set 0x0400 attribute bit sends the printer to the offline branch;
                            // otherwise it is reported as ready. Both branches add the printer, so
                            // this bit only changes the status text.
                            if((StructPrinterInfo[i].Attributes & 0x0400) == 0 ){
                                saveToDebugFile(StructPrinterInfo[i].pPrinterName+":"+StructPrinterInfo[i].pPortName+",is active");
                                PrinterDriverINFO u=new PrinterDriverINFO();
                                u.printername=StructPrinterInfo[i].pPrinterName;
                                u.printerport=StructPrinterInfo[i].pPortName;
                                u.printerstatus= LabelSoftLanguage.StartsWith("zh")? "在线" : "Ready";
                                // returnmode 1 adds a DPI probe for every printer. Each probe can
                                // block for up to 5 seconds, so a list of ten unresponsive
                                // printers can take close to a minute.
                                if(returnmode==1){
                                    bool thisisColorPrinter=false;
                                    u.printerdpi=CheckPrinterDpi(u.printername, out thisisColorPrinter);
                                }
                                plist.Add(u);
                            }else{
                                saveToDebugFile(StructPrinterInfo[i].pPrinterName+":"+StructPrinterInfo[i].pPortName+",is offline");
                                PrinterDriverINFO u=new PrinterDriverINFO();
                                u.printername=StructPrinterInfo[i].pPrinterName;
                                u.printerport=StructPrinterInfo[i].pPortName;
                                u.printerstatus= LabelSoftLanguage.StartsWith("zh")? "离线" : "Offline";
                                if(returnmode==1){
                                    bool thisisColorPrinter=false;
                                    u.printerdpi=CheckPrinterDpi(u.printername, out thisisColorPrinter);
                                }
                                plist.Add(u);
                            }
                        }
                    }
                }
                Marshal.FreeHGlobal(pPrinterEnumBuffer);
                try{
                    // Adds printers that have no Windows driver from an ini file. Each line holds
                    // seven fields separated by "|*||*|": name, dpi, port, speed, darkness, page
                    // direction and gap. For example,
                    // "P1|*||*|300|*||*|USB001|*||*|4|*||*|10|*||*|0|*||*|true" yields port
                    // "WINDRV:USB001" and dpi 300.
                    string notwindrvprinterfile =CommonClass.ProgramDataPath+@"\notwindrvprinter.ini";
                    if(File.Exists(notwindrvprinterfile)){
                        saveToDebugFile("Adding ungeleich printer machine when enum!!");
                        using (StreamReader sr = new StreamReader(notwindrvprinterfile)){
                            string line;
                            while ((line = sr.ReadLine()) != null){
                                PrinterDriverINFO u=new PrinterDriverINFO();
                                // A line with too few fields or a non-numeric value throws. The
                                // catch below then stops reading at that line, but entries already
                                // added from earlier lines remain in the list.
                                string[] setlinearray=line.Split(new string[]{"|*||*|"}, StringSplitOptions.None);
                                u.printername=setlinearray[0];
                                u.printerdpi=int.Parse(setlinearray[1]);
                                u.printerport="WINDRV:"+setlinearray[2];
                                u.printSpeed=int.Parse(setlinearray[3]);
                                u.printDarkness=int.Parse(setlinearray[4]);
                                u.pageDirection=Int16.Parse(setlinearray[5]);
                                u.labelhavegap=bool.Parse(setlinearray[6]);
                                u.printerstatus= LabelSoftLanguage.StartsWith("zh")? "在线" : "Ready";
                                plist.Add(u);
                            }
                        }
                    }
                }catch{

                }
                // Sorting happens after the ini entries are merged, so driverless printers are
                // interleaved with spooler printers by name.
                plist.Sort(delegate(CommonClass.PrinterDriverINFO x, CommonClass.PrinterDriverINFO y){
                    return x.printername.CompareTo(y.printername);
                });

                saveToDebugFile("GetPrinterDrivers 17");
                return plist;
            }
            catch(Exception e)
            {
                saveToDebugFile("Exception Error:"+e.Message);
                // On an unexpected failure, callers still receive a list. It holds any entries
                // added so far plus one placeholder whose name carries the exception message,
                // whose port and status are "----" and whose dpi is 203.
                PrinterDriverINFO u=new PrinterDriverINFO();
                u.printername="Exception Error:"+e.Message;
                u.printerport="----";
                u.printerstatus="----";
                u.printerdpi=203;
                plist.Add(u);
                return plist;
            }
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int CheckPrinterDpi(string printername, out bool thisisColorPrinter)
        {
            PrinterDpiT checkpdpi=new PrinterDpiT();
            checkpdpi.printername=printername;
            checkpdpi.printerdpi=0;
            checkpdpi.thisisColorPrinter=false;
            // The event is reset before the worker starts; otherwise a Set left over from an
            // earlier probe would let WaitOne return immediately.
            CommonClass.dpiCheckDone.Reset();
            System.Threading.Thread thc = new System.Threading.Thread(checkpdpi.ThreadEntry);
            thc.Start();
            // WaitOne returns once the worker signals or after 5000 ms. If the worker has not yet
            // written a value, printerdpi is still 0 and the table and default fallbacks below
            // apply.
            CommonClass.dpiCheckDone.WaitOne(5000, false);
            // A negative dmPrintQuality is not a dots-per-inch count, so it is replaced with 600.
            if (checkpdpi.printerdpi < 0 ){
                saveToDebugFile("CheckPrinterDpi minus dpi: "+checkpdpi.printerdpi+" dpi");
                checkpdpi.printerdpi = 600;
            }else if(checkpdpi.printerdpi==0){
                try{
                    // Single quotes are doubled for the DataTable filter expression; a name such
                    // as O'Neil becomes brandname='O''Neil'. If no row matches, indexing [0]
                    // throws, the catch swallows it, and the value stays 0.
                    checkpdpi.printerdpi = Convert.ToInt32(PrinterDpiTable.Select("brandname='"+checkpdpi.printername.Replace("'","''")+"'")[0]["printerdpi"]);
                }catch{

                }
                if(checkpdpi.printerdpi==0){
                    // 203 is the final default whenever neither the driver nor the table supplies
                    // a positive value.
                    checkpdpi.printerdpi=203;
                }
                saveToDebugFile("- CheckPrinterDpi "+checkpdpi.printername+" default: "+checkpdpi.printerdpi+" dpi");
            }
            thisisColorPrinter=checkpdpi.thisisColorPrinter;
            return checkpdpi.printerdpi;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SendBytestoPrinterNoDriver( string printerdevpath, Byte[] data)
        {
            IntPtr printerusbfile = IntPtr.Zero;  
            // An empty path returns false before any handle is opened. A null path throws here,
            // because this check is outside the try block.
            if(printerdevpath.Length==0){
                return false;
            }
            try{
                // Opens the existing device with read and write access and FILE_SHARE_READ
                // sharing. The numeric arguments are the standard Win32 values for these settings.
                printerusbfile = CreateFile(printerdevpath, 0xC0000000, 1, 0, 3, 0, 0);  

                // -1 is INVALID_HANDLE_VALUE. Nothing is open in that case, so there is nothing to
                // close.
                if( (Int32)printerusbfile == -1 ){
                    return false;
                }

                // The SafeFileHandle is created with ownsHandle false, so closing the stream
                // leaves the OS handle open; CloseHandle below releases it explicitly.
                System.IO.FileStream printerdev = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(printerusbfile, false), FileAccess.ReadWrite);

                BinaryWriter s = new BinaryWriter(printerdev);

                // Sends the data in 250-byte slices, with a shorter final slice. For example, 600
                // bytes go out as 250, 250 and 100. An empty array sends nothing and still returns
                // true.
                for(int n=0;n<data.Length;n=n+250){
                    Byte[] secbyte=new Byte[250];
                    if( data.Length-n<250 ){
                        secbyte=new Byte[data.Length-n];
                    }
                    System.Array.Copy(data, n, secbyte, 0, secbyte.Length);
                    s.Write(secbyte);
                }

                s.Close();
                printerdev.Close();
                CloseHandle(printerusbfile);//关闭USB端口
                return true;
            }catch{
                // Any write failure closes the handle here and reports false. No retry is
                // attempted, and part of the data may already have reached the device.
                if( printerusbfile!=IntPtr.Zero ){
                    CloseHandle(printerusbfile);//关闭USB端口
                }
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void saveToDebugFile(string linemsg){
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void saveToRFIDlogFile(string linemsg){
            // The lock keeps lines from concurrent callers from interleaving and keeps them from
            // contending for the same daily file.
            lock(rfidLogLock){
                try{
                    string emtyfolder="\\logs\\records\\";
                    Directory.CreateDirectory(CommonClass.currentDirectory + emtyfolder);
                    // One log file per calendar day, named yyyyMMdd.log; the time prefix on each
                    // line uses yyyy-MM-dd:HH:mm:ss.
                    string mysdatetime = DateTime.Now.ToString("yyyyMMdd");
                    string mytime = DateTime.Now.ToString("yyyy-MM-dd:HH:mm:ss");
                    // This exact sentinel message truncates today's file and writes a header line
                    // with the assembly version instead of appending. Any later sentinel on the
                    // same day wipes the lines logged before it.
                    if(linemsg.Equals("❌255-newday")){
                        using (StreamWriter sw = new StreamWriter(CommonClass.currentDirectory + emtyfolder + mysdatetime + ".log", false)){
                            sw.WriteLine( mytime +":"+ "软件版本:" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " / TID。");
                            sw.Close();
                        }
                    }else{
                        using (StreamWriter sw = new StreamWriter(CommonClass.currentDirectory + emtyfolder + mysdatetime + ".log", true)){
                            // Occurrences of the sentinel inside a longer message become ":", and
                            // NUL characters become "-", so the text file stays readable.
                            sw.WriteLine( mytime +":"+ linemsg.Replace("❌255-newday", ":").Replace("\0","-"));
                            sw.Close();
                        }
                    }
                }catch{
                    
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPortIPaddress(string portname){
            string ret = "";
            try
            {
                // Reads the Standard TCP/IP port monitor's settings for this port name. It tries
                // HostName first, then IPAddress, then HostName under ControlSet002.
                string subKeyPath = @"SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\" + portname;
                RegistryKey subKey = Registry.LocalMachine.OpenSubKey(subKeyPath);
                // A missing key or value throws a NullReferenceException that the empty catch
                // absorbs; ret keeps whatever was read before the failure.
                ret = subKey.GetValue("HostName").ToString();
                if(string.IsNullOrEmpty(ret)){
                    ret = subKey.GetValue("IPAddress").ToString();
                }
                if(string.IsNullOrEmpty(ret)){
                    subKeyPath = @"SYSTEM\ControlSet002\Control\Print\Monitors\Standard TCP/IP Port\Ports\" + portname;
                    subKey = Registry.LocalMachine.OpenSubKey(subKeyPath);
                    ret = subKey.GetValue("HostName").ToString();
                }
            }
            catch (Exception)
            {
            }
            Regex IPreg = new Regex(@"^[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}$");
            if(IPreg.IsMatch(ret)==true){
                return ret;
            }else{
                return "";
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getHostIPaddress(string printerip){
            string ret = "";
            try
            {
                List<string> IPsList = new List<string>();

                System.Net.IPHostEntry localhost = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                for (int i = 0; i < localhost.AddressList.Length; i++)
                {
                    if (localhost.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        IPsList.Add(localhost.AddressList[i].ToString());
                    }
                }

                if( IPsList.Count==0 ){
                    return null;
                }

                string sip=printerip.Substring( 0, printerip.LastIndexOf(".") );

                if(!sip.EndsWith(".")){
                    sip=sip+".";
                }

                for( int i=0; i<IPsList.Count; i++){
                    if( IPsList[i].StartsWith(sip) ){
                        ret=IPsList[i];
                        break;
                    }
                }

                if( string.IsNullOrEmpty(ret) ){
                    // Searching backwards from the second-to-last character skips the trailing
                    // dot. For example, "192.168.1." finds the dot at index 7 and becomes
                    // "192.168", and the dot appended below makes "192.168.".
                    sip=sip.Substring( 0, sip.LastIndexOf(".", sip.Length-2) );

                    if(!sip.EndsWith(".")){
                        sip=sip+".";
                    }

                    for( int i=0; i<IPsList.Count; i++){
                        if( IPsList[i].StartsWith(sip) ){
                            ret=IPsList[i];
                            break;
                        }
                    }
                }

                if( string.IsNullOrEmpty(ret) ){
                    ret=IPsList[0];
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool isPortOccuped(int port)
        {
            bool port_is_used = false;
            try{
                // Only TCP listeners are checked, so a port held only by UDP or by an outbound
                // connection counts as free. Any failure reading the table also returns false.
                IPEndPoint[] ipep = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties()
                    .GetActiveTcpListeners();
                for (int i = 0; i < ipep.Length; i++)
                {
                    if (ipep[i].Port == port)
                    {
                        port_is_used = true;
                        break;
                    }
                }
            }catch{
            }
            return port_is_used;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Checkifneedverify(string printername)
        {
            bool needcheckwriteverify=true;
            if(!string.IsNullOrEmpty(printername) && !string.IsNullOrEmpty(printerBrands)){
                string[] printerbrandlist = printerBrands.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
                for(int b=0;b<printerbrandlist.Length;b++){
                    if( printername.ToLower().IndexOf( printerbrandlist[b].ToLower() ) != -1 ){
                        needcheckwriteverify=false;
                        break;
                    }
                }
            }
            return needcheckwriteverify;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getRfidChipname(string tidstring){
            string figurecode="";
            string modelcode="";
            // Strings starting with "E" take the codes from offsets 3 and 5; all others take them
            // from offsets 1 and 3. Input shorter than 8 or 6 characters makes Substring throw,
            // and the exception is not caught here.
            if(tidstring.StartsWith("E")){ //EPC C1G1
                figurecode=tidstring.Substring(3, 2);
                modelcode=tidstring.Substring(5,3);
            }else{ //EPC C0
                figurecode=tidstring.Substring(1, 2);
                modelcode=tidstring.Substring(3,3);
            }

            string modelname="";
            string modelcodes="";
            if (string.Compare(figurecode, "11")==0) {
                modelname="一代";
                if (string.Compare(modelcode, "E28")==0) {
                    modelcodes="S2-E28";
                }else if (string.Compare(modelcode, "E2B")==0) {
                    modelcodes="S2-E2B";
                }else if (string.Compare(modelcode, "E2C")==0) {
                    modelcodes="S2-E2C";
                }else if (string.Compare(modelcode, "E2E")==0) {
                    modelcodes="S2-E2E";
                }else if (string.Compare(modelcode, "E29")==0) {
                    modelcodes="S2-E29";
                }else if (string.Compare(modelcode, "E35")==0) {
                    modelcodes="S2-E35";
                }else if (string.Compare(modelcode, "E27")==0) {
                    modelcodes="S2-E27";
                }else if (string.Compare(modelcode, "E2D")==0) {
                    modelcodes="S2-E2D";
                }else if (string.Compare(modelcode, "E36")==0) {
                    modelcodes="S2-E36";
                }else if (string.Compare(modelcode, "E26")==0) {
                    modelcodes="S2-E26";
                }else if (string.Compare(modelcode, "E2A")==0) {
                    modelcodes="S2-E2A";
                }else if (string.Compare(modelcode, "E2F")==0) {
                    modelcodes="S2-E2F";
                }else if (string.Compare(modelcode, "E37")==0) {
                    modelcodes="S2-E37";
                }else if (string.Compare(modelcode, "E3C")==0) {
                    modelcodes="S2-E3C";
                }else if (string.Compare(modelcode, "E3F")==0) {
                    modelcodes="S2-E3F";
                }else if (string.Compare(modelcode, "E68")==0) {
                    modelcodes="S2-E68";
                }else if (string.Compare(modelcode, "E45")==0) {
                    modelcodes="S2-E45";
                }else if (string.Compare(modelcode, "E33")==0) {
                    modelcodes="S2-E33";
                }else if (string.Compare(modelcode, "E3A")==0) {
                    modelcodes="S2-E3A";
                }else if (string.Compare(modelcode, "E25")==0) {
                    modelcodes="S2-E25";
                }else if (string.Compare(modelcode, "E38")==0) {
                    modelcodes="S2-E38";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "21") == 0) {
                modelname = "二代";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "23") == 0) {
                modelname = "二代";
                if (string.Compare(modelcode, "F01")==0) {
                    modelcodes="Chip-F01";
                }else if (string.Compare(modelcode, "F02")==0) {
                    modelcodes="Chip-F02";
                }else if (string.Compare(modelcode, "F03")==0) {
                    modelcodes="Chip-F03";
                }else if (string.Compare(modelcode, "F04")==0) {
                    modelcodes="Chip-F04";
                }else if (string.Compare(modelcode, "F05")==0) {
                    modelcodes="Chip-F05";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "30") == 0) {
                modelname = "三代";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "28") == 0) {
                modelname = "三代";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "08") == 0) {
                modelname="C0";
                if (string.Compare(modelcode, "ADE")==0) {
                    modelcodes="Commander";
                }else if (string.Compare(modelcode, "AFF")==0) {
                    modelcodes="S3";
                }else if (string.Compare(modelcode, "AEA")==0) {
                    modelcodes="UHF600";
                }else if (string.Compare(modelcode, "AF4")==0 || string.Compare(modelcode, "AE8")==0) {
                    modelcodes="U9/U8";
                }else if (string.Compare(modelcode, "AF3")==0 || string.Compare(modelcode, "AEE")==0) {
                    modelcodes="UA45/U7";
                }else if (string.Compare(modelcode, "ADA")==0) {
                    modelcodes="S2-UHF100";
                }else if (string.Compare(modelcode, "AEC")==0) {
                    modelcodes="USeader";
                }else if (string.Compare(modelcode, "ADB")==0) {
                    modelcodes="UHF800";
                }else if (string.Compare(modelcode, "ADD")==0) {
                    modelcodes="ISEAGULL";
                }else if (string.Compare(modelcode, "AE0")==0) {
                    modelcodes="N6";
                }else if (string.Compare(modelcode, "AC9")==0 || string.Compare(modelcode, "AE4")==0) {
                    modelcodes="UCR700/UR09";
                }else if (string.Compare(modelcode, "AE6")==0) {
                    modelcodes="UR30";
                }else if (string.Compare(modelcode, "AE7")==0) {
                    modelcodes="UR28";
                }else if (string.Compare(modelcode, "AE1")==0 || string.Compare(modelcode, "AE5")==0 || string.Compare(modelcode, "AE3")==0) {
                    modelcodes="UR16/UR17/UR29";
                }else if (string.Compare(modelcode, "AE9")==0 || string.Compare(modelcode, "AE2")==0 || string.Compare(modelcode, "BF6")==0) {
                    modelcodes="UR25/UR233/U6";
                }else if (string.Compare(modelcode, "B35")==0) {
                    modelcodes="U4";
                }else if (string.Compare(modelcode, "C4E")==0) {
                    modelcodes="GAD01";
                }else if (string.Compare(modelcode, "F54")==0 || string.Compare(modelcode, "F55")==0) {
                    modelcodes="Chip-F54";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "41") == 0) {
                modelname = "Type-41";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "42") == 0) {
                modelname = "Type-42";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "43") == 0) {
                modelname = "Type-43";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "44") == 0) {
                modelname = "Type-44";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "45") == 0) {
                modelname = "Type-45";
                if (string.Compare(modelcode, "F06")==0) {
                    modelcodes="Chip-F06";
                }else if (string.Compare(modelcode, "F07")==0) {
                    modelcodes="Chip-F07";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "46") == 0) {
                modelname = "Type-46";
                if (string.Compare(modelcode, "F08")==0) {
                    modelcodes="Chip-F08";
                }else if (string.Compare(modelcode, "F09")==0) {
                    modelcodes="Chip-F09";
                }else if (string.Compare(modelcode, "F10")==0) {
                    modelcodes="Chip-F10";
                }else if (string.Compare(modelcode, "F11")==0) {
                    modelcodes="Chip-F11";
                }else if (string.Compare(modelcode, "F12")==0) {
                    modelcodes="Chip-F12";
                }else if (string.Compare(modelcode, "F13")==0) {
                    modelcodes="Chip-F13";
                }else if (string.Compare(modelcode, "F14")==0) {
                    modelcodes="Chip-F14";
                }else if (string.Compare(modelcode, "F15")==0) {
                    modelcodes="Chip-F15";
                }else if (string.Compare(modelcode, "F16")==0) {
                    modelcodes="Chip-F16";
                }else if (string.Compare(modelcode, "F17")==0) {
                    modelcodes="Chip-F17";
                }else if (string.Compare(modelcode, "F18")==0) {
                    modelcodes="Chip-F18";
                }else if (string.Compare(modelcode, "F19")==0) {
                    modelcodes="Chip-F19";
                }else if (string.Compare(modelcode, "F20")==0) {
                    modelcodes="Chip-F20";
                }else if (string.Compare(modelcode, "F21")==0) {
                    modelcodes="Chip-F21";
                }else if (string.Compare(modelcode, "F22")==0) {
                    modelcodes="Chip-F22";
                }else if (string.Compare(modelcode, "F23")==0) {
                    modelcodes="Chip-F23";
                }else if (string.Compare(modelcode, "F24")==0) {
                    modelcodes="Chip-F24";
                }else if (string.Compare(modelcode, "F25")==0) {
                    modelcodes="Chip-F25";
                }else if (string.Compare(modelcode, "F26")==0) {
                    modelcodes="Chip-F26";
                }else if (string.Compare(modelcode, "F27")==0) {
                    modelcodes="Chip-F27";
                }else if (string.Compare(modelcode, "F28")==0) {
                    modelcodes="Chip-F28";
                }else if (string.Compare(modelcode, "F29")==0) {
                    modelcodes="Chip-F29";
                }else if (string.Compare(modelcode, "F30")==0) {
                    modelcodes="Chip-F30";
                }else if (string.Compare(modelcode, "F31")==0) {
                    modelcodes="Chip-F31";
                }else if (string.Compare(modelcode, "F32")==0) {
                    modelcodes="Chip-F32";
                }else if (string.Compare(modelcode, "F33")==0) {
                    modelcodes="Chip-F33";
                }else if (string.Compare(modelcode, "F34")==0) {
                    modelcodes="Chip-F34";
                }else if (string.Compare(modelcode, "F35")==0) {
                    modelcodes="Chip-F35";
                }else if (string.Compare(modelcode, "F36")==0) {
                    modelcodes="Chip-F36";
                }else if (string.Compare(modelcode, "F37")==0) {
                    modelcodes="Chip-F37";
                }else if (string.Compare(modelcode, "F38")==0) {
                    modelcodes="Chip-F38";
                }else if (string.Compare(modelcode, "F39")==0) {
                    modelcodes="Chip-F39";
                }else if (string.Compare(modelcode, "F40")==0) {
                    modelcodes="Chip-F40";
                }else if (string.Compare(modelcode, "F41")==0) {
                    modelcodes="Chip-F41";
                }else if (string.Compare(modelcode, "F42")==0) {
                    modelcodes="Chip-F42";
                }else if (string.Compare(modelcode, "F43")==0) {
                    modelcodes="Chip-F43";
                }else if (string.Compare(modelcode, "F44")==0) {
                    modelcodes="Chip-F44";
                }else if (string.Compare(modelcode, "F45")==0) {
                    modelcodes="Chip-F45";
                }else if (string.Compare(modelcode, "F46")==0) {
                    modelcodes="Chip-F46";
                }else if (string.Compare(modelcode, "F47")==0) {
                    modelcodes="Chip-F47";
                }else if (string.Compare(modelcode, "F48")==0) {
                    modelcodes="Chip-F48";
                }else if (string.Compare(modelcode, "F49")==0) {
                    modelcodes="Chip-F49";
                }else if (string.Compare(modelcode, "F50")==0) {
                    modelcodes="Chip-F50";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "47") == 0) {
                modelname = "Type-47";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "48") == 0) {
                modelname = "Type-48";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "49") == 0) {
                modelname = "Type-49";
                if (string.Compare(modelcode, "F51")==0) {
                    modelcodes="Chip-F51";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "4A") == 0) {
                modelname = "Type-4A";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "4B") == 0) {
                modelname = "Type-4B";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "4C") == 0) {
                modelname = "Type-4C";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "4D") == 0) {
                modelname = "Type-4D";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "4E") == 0) {
                modelname = "Type-4E";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "4F") == 0) {
                modelname = "Type-4F";
                if (string.Compare(modelcode, "F52")==0) {
                    modelcodes="Chip-F52";
                }else if (string.Compare(modelcode, "F53")==0) {
                    modelcodes="Chip-F53";
                }else{
                    modelcodes=modelcode;
                }
            }else if (string.Compare(figurecode, "50") == 0) {
                modelname = "Type-50";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "51") == 0) {
                modelname = "Type-51";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "52") == 0) {
                modelname = "Type-52";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "53") == 0) {
                modelname = "Type-53";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "54") == 0) {
                modelname = "Type-54";
                modelcodes=modelcode;
            }else if (string.Compare(figurecode, "55") == 0) {
                modelname = "Type-55";
                modelcodes=modelcode;
            }else if (tidstring.StartsWith("E")) {
                modelname = tidstring.Substring(0, 8);
            }else{
                modelname = tidstring.Substring(0, 6);
            }
            return modelname + "-" + modelcodes;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void TextBoxOnlyInputNum(object sender,System.Windows.Forms.KeyPressEventArgs e) {
			if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar!='.' && e.KeyChar!='-') { 
				e.Handled=true; 
			}
			// A leading '.' is refused while the box is empty or holds only whitespace, and a
			// second '.' is refused once one is present.
			if (e.KeyChar=='.' && ((TextBox)sender).Text.Trim()==""){
				e.Handled=true;
			}
			if (e.KeyChar=='.' && ((TextBox)sender).Text.Contains(@".") ){
				e.Handled=true;
			}
		}
        private static ManualResetEvent dpiCheckDone;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CommonClass(){
            ProgramDataPath  = "";
            currentDirectory = "";
            configFilename="startsetting.ini";
            dpiCheckDone = new ManualResetEvent(false);
            rfidLogLock = new Object();
        }
        private static Object rfidLogLock;

        /// <summary>
        /// Per-call state for one DPI probe. CheckPrinterDpi reads printerdpi and
        /// thisisColorPrinter after the wait, and they keep their defaults of 0 and false if the
        /// printer cannot be opened.
        /// </summary>
        private sealed class PrinterDpiT{
            public string printername;
            public int printerdpi;
            public bool thisisColorPrinter;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ThreadEntry()
            {
                try{
                    CommonClass.saveToDebugFile("- CheckPrinterDpi "+printername+" : ");
                    int enddevmode = 2;
                    IntPtr printerHandle = IntPtr.Zero;
                    IntPtr handlen=IntPtr.Zero;
                    if (PrinterClass.OpenPrinter (printername, out printerHandle, IntPtr.Zero)) {
                        // DocumentProperties with mode 0 and no buffer returns the size of the
                        // full DEVMODE, including driver-private data. That size is larger than
                        // the managed DEVMODE struct, so it is the one used for the allocation.
                        handlen=Marshal.AllocHGlobal(PrinterClass.DocumentProperties(IntPtr.Zero, printerHandle, printername, IntPtr.Zero, IntPtr.Zero, 0));
                        // Mode 2 is DM_OUT_BUFFER, which fills handlen with the current settings;
                        // a return value of 1 (IDOK) means the fill succeeded.
                        if(PrinterClass.DocumentProperties(IntPtr.Zero , printerHandle, printername, handlen, IntPtr.Zero, enddevmode)==1){
                            PrinterClass.DEVMODE dm = (PrinterClass.DEVMODE)Marshal.PtrToStructure(handlen, typeof(PrinterClass.DEVMODE));
                            printerdpi=dm.dmPrintQuality;
                            // dmColor 2 is DMCOLOR_COLOR, so the printer is flagged as color.
                            if(dm.dmColor==2){
                                thisisColorPrinter=true;
                            }
                        }
                        Marshal.FreeHGlobal(handlen);
                        PrinterClass.ClosePrinter (printerHandle);
                    }
                    CommonClass.saveToDebugFile("- CheckPrinterDpi "+printername+" : "+printerdpi+" dpi");
                }catch(Exception e){
                    CommonClass.saveToDebugFile("CheckPrinterDpi "+printername+" fail:"+e.Message);
                }finally{
                    // Signalling in finally wakes CheckPrinterDpi even when opening or querying
                    // the printer throws, so it does not wait the full five seconds in that case.
                    CommonClass.dpiCheckDone.Set();
                }
            }
        }
	}
}
