/*
 * Builds a semicolon-separated text report for a Session and writes it to a file, returning
 * whether the write succeeded. The report opens with one row holding the current local date and
 * time, then an empty row. Each Measurement then adds a block of label/value rows for the selected
 * device fields and its MIN, AVG and MAX, followed by one row per DataItem. The dictionary of
 * checkbox keys decides which optional rows and columns appear, and every cell is followed by the
 * separator, so each row ends with one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace CYVATRA.Data
{
	class CsvReport
	{
		/// <summary>
		/// Every cell, the last in a row included, is followed by this separator. Dates, times and
		/// numbers below are formatted with the current culture, which may use a comma as its
		/// decimal mark; that comma does not clash with this semicolon.
		/// </summary>
		static private string cellSeparator = ";";
        
		/// <summary>
		/// fieldsList must contain every checkbox key looked up here, even ones set to false,
		/// because the Dictionary indexer throws KeyNotFoundException for a missing key. That
		/// exception, and any other failure while the text is built, propagates to the caller; only
		/// a failed file write is turned into false.
		/// </summary>
		public static bool Make(string fileNameDst, Session sess, Dictionary<string, bool> fieldsList)
		{
            StringBuilder strBuilder = new StringBuilder();
            // The clock is read once, so the date cell and the time cell describe the same
            // instant.
            DateTime now_d = DateTime.Now;
            /* Global Information */
            
            strBuilder.Append(now_d.ToShortDateString());
            strBuilder.Append(cellSeparator);
            strBuilder.Append(now_d.ToShortTimeString());
            strBuilder.Append(cellSeparator);

            // Ends the date and time row, then adds an empty row before the first measurement
            // block.
            strBuilder.AppendLine();
            strBuilder.AppendLine();

            // Measurement blocks follow one another with no empty row between them.
            foreach (Measurement meas in sess.measurements)
            {
                if (fieldsList["checkBoxMacAddress"])
                {
                    strBuilder.Append("MAC-address:");
                    strBuilder.Append(cellSeparator);
                    strBuilder.Append(meas.device.type.mac);
                    strBuilder.Append(cellSeparator);
                    strBuilder.AppendLine();                    
                }
                if (fieldsList["checkBoxDeviceName"])
                {
                    strBuilder.Append("Device name:");
                    strBuilder.Append(cellSeparator);
                    strBuilder.Append(meas.device.type.Name);
                    strBuilder.Append(cellSeparator);
                    strBuilder.AppendLine();       
                }
                if (fieldsList["checkBoxSerialNum"])
                {
                    strBuilder.Append("Serial number:");
                    strBuilder.Append(cellSeparator);
                    strBuilder.Append(meas.device.type.SerialNumber);
                    strBuilder.Append(cellSeparator);
                    strBuilder.AppendLine();                    
                }
                if (fieldsList["checkBoxOperatorName"])
                {
                    strBuilder.Append("Operator name:");
                    strBuilder.Append(cellSeparator);
                    strBuilder.Append(meas.device.type.OperatorName);
                    strBuilder.Append(cellSeparator);
                    strBuilder.AppendLine();                    
                }
                // MIN, AVG and MAX rows are always written. Each reads a Measurement property that
                // walks all of that measurement's data items.
                strBuilder.Append("MIN:");
                strBuilder.Append(cellSeparator);
                strBuilder.Append(meas.Min.ToString());
                strBuilder.Append(cellSeparator);
                strBuilder.AppendLine();

                strBuilder.Append("AVG:");
                strBuilder.Append(cellSeparator);
                strBuilder.Append(meas.Avg.ToString());
                strBuilder.Append(cellSeparator);
                strBuilder.AppendLine();                

                strBuilder.Append("MAX:");
                strBuilder.Append(cellSeparator);
                strBuilder.Append(meas.Max.ToString());
                strBuilder.Append(cellSeparator);
                strBuilder.AppendLine();

                /* Measurements */
                int j = 0;
                // j counts the items already written, so the operation number column shows 1 for
                // the first item, 2 for the second and so on. For example, with only number and
                // value selected, a row reads like 1;23.5; with the value in current-culture
                // format.
                foreach (DataItem di in meas.data)
                {
                    if (fieldsList["checkBoxOperationNum"])
                    {
                        strBuilder.Append((j + 1));
                        strBuilder.Append(cellSeparator);
                    }
                    if (fieldsList["checkBoxTime"])
                    {
                        // Only the milliseconds are padded: 9:05:03.007 is written as 9:5:3.007.
                        strBuilder.Append(di.time.Hour.ToString() + ":" +
                        di.time.Minute.ToString() + ":" +
                        di.time.Second.ToString() + "." +
                        di.time.Millisecond.ToString("D3")
                        );
                        strBuilder.Append(cellSeparator);
                    }
                    if (fieldsList["checkBoxValue"])
                    {
                        strBuilder.Append(di.valDouble().ToString());
                        strBuilder.Append(cellSeparator);
                    }
                    if (fieldsList["checkBoxUnit"])
                    {
                        strBuilder.Append(di.unit);
                        strBuilder.Append(cellSeparator);
                    }
                    // The row break is written even when all four columns are off, which gives one
                    // empty row per item.
                    strBuilder.AppendLine();

                    j++;
                }
            }
            try
            {
                // File.WriteAllText creates the file or overwrites an existing one with the whole
                // report in one call.
                File.WriteAllText(fileNameDst, strBuilder.ToString());
                return true;
            }
            catch (Exception) 
            {
                return false;
            }
		}
	}
}
