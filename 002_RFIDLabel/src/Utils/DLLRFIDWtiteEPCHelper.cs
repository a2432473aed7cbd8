/*
 * Drives a tag reader through StaticClassReader09: it opens a COM port, writes an EPC, runs
 * inventories for EPCs or TIDs, and closes the port. OpenComPort must succeed first, because it
 * fills the port index and address that every later call passes. An inventory returns one buffer
 * of length-prefixed records, which ReadEPC and ReadTid turn into uppercase hex strings. ReadEPC
 * also keeps every tag it has reported in Epcs, so repeated reads return only tags not seen
 * before. GetReturnCodeDesc turns return codes into text in Chinese and English.
 */
using Reader09;
using RFIDLabel.Commands;
using System;
using System.Collections.Generic;
using System.Text;

namespace RFIDLabel.Utils
{
    public class DLLRFIDWtiteEPCHelper
    {
        /// <summary>
        /// Port index, filled through ref by AutoOpenComPort and passed to every reader call; it
        /// stays -1 if no open has written it.
        /// </summary>
        int frmcomportindex = -1;
        /// <summary>
        /// Reader address, passed by ref to each call, so any value the library writes back is used
        /// by the next call.
        /// </summary>
        byte fComAdr = 0xff;
        /// <summary>
        /// Set only when OpenComPort succeeds; CloseComPort closes this port, which is still 0 if
        /// no open has succeeded.
        /// </summary>
        int DefPort = 0;//默认端口号
        /// <summary>
        /// Every tag ReadEPC has reported, kept across calls; no method of this class clears it, so
        /// a caller must clear it for known tags to be reported again.
        /// </summary>
        public List<string> Epcs = new List<string>();

        /// <summary>
        /// 打开Com口
        /// </summary>
        /// <returns></returns>
        public int OpenComPort()
        {
            // Both values go to AutoOpenComPort; port comes back by ref and is kept in DefPort
            // when the call returns 0.
            int port = 0;
            int fBaud = 5;
            int iRet = StaticClassReader09.AutoOpenComPort(ref port, ref fComAdr, (byte)fBaud, ref frmcomportindex);
            if (iRet != 0)
            {
                GetReturnCodeDesc(iRet);
            }
            else
            {
                DefPort = port;
            }
            return iRet;
        }

        /// <summary>
        /// 关闭当前Com口
        /// </summary>
        /// <returns></returns>
        public int CloseComPort()
        {
            return StaticClassReader09.CloseSpecComPort(DefPort);
        }

        /// <summary>
        /// 写新EPC
        /// </summary>
        /// <param name="StrEPC"></param>
        /// <param name="Pwd"></param>
        /// <returns></returns>
        public int WriteEPC(string StrEPC, string Pwd)
        {
            int result = 0;
            int writtenDataNum = 0;
            byte[] baPassWord = new byte[100];
            // The length passed to the writer is half the hex length, which is the byte count:
            // "E2001234" gives 4. Convert.ToByte throws OverflowException for hex longer than 511
            // characters.
            byte Ennum = System.Convert.ToByte(StrEPC.Length / 2);//EPC长度
            byte[] Epc = new byte[System.Convert.ToByte(StrEPC.Length / 4)];
            Epc = HexStringToByteArray(StrEPC);
            // Both strings must be hex of even length, with optional spaces; otherwise
            // HexStringToByteArray throws.
            byte[] PassWordData = HexStringToByteArray(Pwd);

            int iRet = StaticClassReader09.WriteEPC_G2(ref fComAdr, PassWordData, Epc, Ennum, ref writtenDataNum, frmcomportindex);
            // Returns 0 on success, or the reader's nonzero code unchanged; the code is not turned
            // into text here.
            if (iRet != 0)
            {
                result = iRet;
            }
            return result;
        }

        /// <summary>
        /// 读取Epc
        /// </summary>
        /// <param name="TidFlag">是否读TID；0为否；1为是</param>
        /// <returns></returns>
        public List<string> ReadEPC(int TidFlag, out string msg)
        {
            List<string> result = new List<string>();
            msg = "";
            int totalLen = 0;
            int cardNum = 0;
            int iRet;
            int recordLength = 0;
            string body;
            string tagHex;

            int offset;
            byte[] buffer = new byte[5000];

            // The two branches differ only in the constant arguments; any TidFlag other than 0
            // takes the second branch.
            if (TidFlag == 0)
                iRet = StaticClassReader09.Inventory_G2(ref fComAdr, 0, 0, 0, buffer, ref totalLen, ref cardNum, frmcomportindex);
            else
                iRet = StaticClassReader09.Inventory_G2(ref fComAdr, 0, 6, 1, buffer, ref totalLen, ref cardNum, frmcomportindex);

            // These five codes are parsed as results that carry data. Any other code leaves result
            // empty and puts its description in msg.
            if ((iRet == 1) | (iRet == 2) | (iRet == 3) | (iRet == 4) | (iRet == 0xFB))
            {
                // Only the first totalLen bytes of the 5000-byte buffer are valid; copying them
                // makes records.Length the bound for the checks below.
                byte[] records = new byte[totalLen];
                Array.Copy(buffer, records, totalLen);
                body = ByteArrayToHexString(records);
                offset = 0;

                if (cardNum == 0)
                {
                    // No tags were read; msg stays empty, so a caller can tell this case from a
                    // failure.
                    return new List<string>();
                }
                for (int m = 0; m < cardNum; m++)
                {
                    // Each record is a length byte followed by that many bytes; the offset is in
                    // bytes and the hex string uses two characters per byte, which explains the +2
                    // and *2.
                    // A truncated record (its length byte or data past the end of the buffer)
                    // gives an empty list; it is checked before Substring, which would throw.
                    if (offset >= records.Length || offset + 1 + records[offset] > records.Length)
                    {
                        return new List<string>();
                    }
                    recordLength = records[offset];

                    // Example: records 03 AA BB CC 02 11 22 with cardNum 2 give body
                    // "03AABBCC021122". The first pass reads length 3 and takes Substring(2, 6) =
                    // "AABBCC", moving offset to 4. The second reads length 2 and takes
                    // Substring(10, 4) = "1122", ending at offset 7.
                    tagHex = body.Substring(offset * 2 + 2, recordLength * 2);
                    offset = offset + recordLength + 1;

                    bool isNew = true;
                    // Linear scan over every tag seen so far, so each record costs time in
                    // proportion to Epcs.Count. The comparison is exact and case-sensitive, and it
                    // matches because all hex here is uppercase.
                    for (int z = 0; z < Epcs.Count; z++)
                    {

                        if (Epcs[z].Equals(tagHex))
                        {
                            isNew = false;
                        }
                    }

                    // A tag goes into both lists at once, so a repeat within the same inventory is
                    // dropped too.
                    if (isNew)
                    {
                        result.Add(tagHex);
                        Epcs.Add(tagHex);
                    }

                }
            }
            else
            {
                // The description is an empty string for codes the table lacks.
                msg = GetReturnCodeDesc(iRet);
            }
            return result;
        }

        /// <summary>
        /// 读取TID
        /// </summary>
        /// <param name="TidFlag">标记需要读TID的长度</param>
        /// <returns></returns>
        public string ReadTid(int TidFlag, out string msg)
        {
            string result = "";
            msg = "";
            int totalLen = 0;
            int cardNum = 0;
            int recordLength = 0;
            string tagHex;
            int offset;
            byte[] buffer = new byte[5000];
            // TidFlag is cast to byte and passed where ReadEPC passes 0 or 1; values above 255
            // wrap.
            int iRet = StaticClassReader09.Inventory_G2(ref fComAdr, 0, 6, (byte)TidFlag, buffer, ref totalLen, ref cardNum, frmcomportindex);
            if ((iRet == 1) | (iRet == 2) | (iRet == 3) | (iRet == 4) | (iRet == 0xFB))
            {
                byte[] records = new byte[totalLen];
                Array.Copy(buffer, records, totalLen);
                string body = ByteArrayToHexString(records);
                offset = 0;
                // Each record overwrites result, so only the last complete record is returned. A
                // truncated record stops the loop and keeps the previous value. Unlike ReadEPC,
                // this method never touches Epcs.
                for (int m = 0; m < cardNum; m++)
                {
                    if (offset >= records.Length || offset + 1 + records[offset] > records.Length)
                    {
                        break;
                    }
                    recordLength = records[offset];
                    tagHex = body.Substring(offset * 2 + 2, recordLength * 2);
                    offset = offset + recordLength + 1;
                    result = tagHex;
                }
            }
            else
            {
                msg = GetReturnCodeDesc(iRet);
            }
            return result;
        }

        /// <summary>
        /// 错误码描述
        /// </summary>
        /// <param name="cmdRet"></param>
        /// <returns></returns>
        public string GetReturnCodeDesc(int cmdRet)
        {
            // Unknown codes give an empty string, and 0x00 has only a Chinese text. Codes 0x15 to
            // 0x18 repeat the texts of 0x01 to 0x04.
            switch (cmdRet)
            {
                case 0x00: return "操作成功";
                case 0x01: return "询查时间结束前返回\r\nReturn before the inquiry time ends";
                case 0x02: return "指定的询查时间溢出\r\nThe specified query time overflowed";
                case 0x03: return "本条消息之后，还有消息\r\nAfter this message, there are still messages";
                case 0x04: return "读写模块存储空间已满\r\nThe storage space of the read/write module is full";
                case 0x05: return "未识别到标签，请确认标签是否完好\r\nLabel not recognized, please confirm if the label is intact";
                case 0x09: return "销毁密码错误\r\nDestroy password error";
                case 0x0a: return "销毁密码不能为全0\r\nDestruction password cannot be all 0";
                case 0x0b: return "电子标签不支持该命令\r\nThe electronic tag does not support this command";
                case 0x0c: return "对该命令，访问密码不能为全0\r\nThe access password cannot be all 0 for this command";
                case 0x0d: return "电子标签已经被设置了读保护，不能再次设置\r\nThe electronic tag has been set with read protection and cannot be set again";
                case 0x0e: return "电子标签没有被设置读保护，不需要解锁\r\nThe electronic tag is not set with read protection and does not need to be unlocked";
                case 0x10: return "有字节空间被锁定，写入失败\r\nBytespace locked, write failed";
                case 0x11: return "不能锁定\r\nUnable to lock";
                case 0x12: return "已经锁定，不能再次锁定\r\nLocked, cannot be locked again";
                case 0x13: return "参数保存失败,但设置的值在读写模块断电前有效\r\nParameter save failed, but the set value is valid until the read/write module is powered off";
                case 0x14: return "无法调整\r\nUnable to adjust";
                case 0x15: return "询查时间结束前返回\r\nReturn before the inquiry time ends";
                case 0x16: return "指定的询查时间溢出\r\nThe specified query time overflowed";
                case 0x17: return "本条消息之后，还有消息\r\nAfter this message, there are still messages";
                case 0x18: return "读写模块存储空间已满\r\nThe storage space of the read/write module is full";
                case 0x19: return "电子不支持该命令或者访问密码不能为0\r\nThe command is not supported electronically or the access password cannot be 0";
                case 0xFA: return "有电子标签，但通信不畅，无法操作\r\nThere is an electronic tag, but communication is not smooth and cannot be operated";
                case 0xFB: return "无电子标签可操作\r\nNo electronic tags available for operation";
                case 0xFC: return "电子标签返回错误代码\r\nElectronic label returned error code";
                case 0xFD: return "命令长度错误\r\nCommand length error";
                case 0xFE: return "不合法的命令\r\nIllegal command";
                case 0xFF: return "参数错误\r\nparameter error";
                case 0x30: return "通讯错误\r\nCommunication Error";
                case 0x31: return "CRC校验错误\r\nCRC verification error";
                case 0x32: return "返回数据长度有错误\r\nThere is an error in the length of the returned data";
                case 0x33: return "通讯繁忙，设备正在执行其他指令\r\nCommunication busy, device is executing other instructions";
                case 0x34: return "繁忙，指令正在执行\r\nBusy, instructions are being executed";
                case 0x35: return "端口已打开\r\nport opened";
                case 0x36: return "端口已关闭\r\nPort closed";
                case 0x37: return "无效句柄\r\nInvalid handle";
                case 0x38: return "无效端口\r\nInvalid Port";
                case 0xEE: return "返回指令错误\r\nReturn instruction error";
                default: return "";
            }
        }

        /// <summary>
        /// 错误码描述
        /// </summary>
        /// <param name="cmdRet"></param>
        /// <returns></returns>
        private string GetErrorCodeDesc(int cmdRet)
        {
            // A separate table from GetReturnCodeDesc; some codes appear in both but map to
            // different texts.
            switch (cmdRet)
            {
                case 0x00: return "其它错误";
                case 0x03: return "存储器超限或不被支持的PC值";
                case 0x04: return "存储器锁定";
                case 0x0B: return "电源不足";
                case 0x0F: return "非特定错误";
                default: return "";
            }
        }

        // 将16进制字符串转换为byte[]
        private byte[] HexStringToByteArray(string s)
        {
            // Spaces are dropped first, so "E2 00" and "E200" give the same bytes. An odd length
            // makes the last Substring run past the end and throw, and a pair that is not hex
            // throws FormatException.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

        /// <summary>
        /// 将字节数组转换为16进制的 字符串
        /// </summary>
        /// <param name="data">字节类型的数据</param>
        /// <returns>字符串类型的数据</returns>
        private string ByteArrayToHexString(byte[] data)
        {
            // The capacity is only a size hint; the output has two characters per byte and no
            // separators.
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                // Append the string representation of the current byte.
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
            }
            // The exact comparisons against Epcs rely on this uppercase output.
            return sb.ToString().ToUpper();
        }
    }
}
