/*
 * Exports measurement data from a Session to Excel through COM automation, as a generic laid-out
 * sheet, a filled-in template, a PDF, or a CSV handed off to CsvReport. MakeReport(Session) shows
 * the TemplateSelect dialog and routes on the user's choice. The generic and template paths each
 * start their own Excel instance in the shared excel field, fill the active sheet, save it through
 * ExcelFileSave, then quit Excel and clear the field, on failure as well as on success. Templates
 * are filled by finding $...$ placeholder text in cells and writing into that cell or the cells
 * below or to its right. The DataGridView overload copies a grid into a new sheet and leaves Excel
 * open for the user.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using CYVATRA.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using static CYVATRA.Dialogs.Messages;
using SharedLicense;

namespace CYVATRA
{
    public class ExcelReport
    {
        /// <summary>
        /// Created eagerly when the type is initialized, so the license is read once, on first use
        /// of ExcelReport, and templateslicensed is not set anywhere else afterwards.
        /// </summary>
        private static ExcelReport instance = new ExcelReport();

        /// <summary>
        /// True only when a license exists and has EnableTemplates set; MakeReportByTemplate checks
        /// it before starting Excel.
        /// </summary>
        private bool templateslicensed;

        /// <summary>
        /// One field is shared by every export path; each path assigns a new instance at its start
        /// and sets the field back to null after Quit.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application excel;

        public static ExcelReport Instance
        {
            get
            {
                return instance;
            }
        }

        private ExcelReport()
        {
            MyLicense license = Preferences.Instance.getLicense();
            // With no license, templateslicensed keeps its default of false, so the template path
            // only shows the purchase message.
            if (license != null)
            {
                if (license.EnableTemplates)
                {
                    templateslicensed = true;
                }
            }
        }

        public void MakeReport(Measurement m)
        {
            // Wraps the single measurement in a one-item session so that it goes through the same
            // dialog and routing as a full session.
            MakeReport(new Session(new List<Measurement>() { m }));
        }

        /// <summary>
        /// Does nothing if the dialog is cancelled. CSV takes priority over template, and template
        /// over the generic Excel or PDF path; the template source path is used only by the
        /// template branch, while every branch uses the destination path.
        /// </summary>
        public void MakeReport(Session sess)
        {
            TemplateSelect TemplateSelectForm = new TemplateSelect();
            if (TemplateSelectForm.ShowDialog() == DialogResult.OK)
            {
                String fileName = TemplateSelectForm.getPath();
                String fileNameDst = TemplateSelectForm.getDstPath();
                Dictionary<string, bool> visibleFields = TemplateSelectForm.getVisibleFields();

                if (TemplateSelectForm.getIsCsv())
                {
                    if (CsvReport.Make(fileNameDst, sess, visibleFields ))
                    {
                        Error.ShowMessage(MessageCode.INFO_REPORT_SAVED, fileNameDst);
                    }
                    else
                    {
                        Error.ShowMessage(MessageCode.ERROR_REPORT_FAILED, "");
                    }
                }
                else if (TemplateSelectForm.getIsTemplate())
                {
                    MakeReportByTemplate(fileName, fileNameDst, sess, visibleFields);
                }
                else
                {
                    MakeReportGeneric(fileNameDst, sess, visibleFields,TemplateSelectForm.getIsPdf());
                }
            }
        }

        public void MakeReportGeneric(string fileNameDst, Session sess, Dictionary<string, bool> fieldsList, bool isPdf = false)
        {
            try
            {
                excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
                // A freshly started Excel instance may have no workbooks, so one is added before
                // taking the active workbook and sheet.
                if (excel.Workbooks.Count == 0) excel.Workbooks.Add();
                Workbook workbook = excel.ActiveWorkbook;
                Worksheet worksheet = workbook.ActiveSheet as Worksheet;
                DateTime reportTime = DateTime.Now;

                worksheet = GenerateReportGeneric(worksheet, sess, reportTime, fieldsList);

                // AutoFit runs after every cell has been written, so the column widths match the
                // final content.
                worksheet.Columns.AutoFit();

                String fileSaved = ExcelFileSave(workbook, fileNameDst, isPdf);

                // ExcelFileSave returns its own path argument, so this message is skipped only
                // when the destination string itself was empty.
                if (fileSaved != string.Empty)
                {
                    Error.ShowMessage(MessageCode.INFO_REPORT_SAVED, fileSaved);
                }

                if (excel != null)
                {
                    excel.Quit();
                    excel = null;
                }
            }
            catch (Exception er)
            {
                // Unlike the template path, the exception text itself is shown to the user, and
                // Excel is still quit so that no instance is left running.
                MessageBox.Show(er.Message, "Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (excel != null)
                {
                    excel.Quit();
                    excel = null;
                }
            }
        }

        /// <summary>
        /// An empty grid only shows a no-data message and never starts Excel. Otherwise the headers
        /// and rows are copied, and the workbook is left open and unsaved; Excel is quit only when
        /// an error occurs.
        /// </summary>
        public void MakeReport(DataGridView dataGrid)
        {
            if (dataGrid.RowCount > 0)
            {
                try
                {
                    excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
                    Worksheet worksheet;

                    int excelRowNum = 1;
                    if (excel.Workbooks.Count == 0) excel.Workbooks.Add();
                    worksheet = excel.ActiveWorkbook.ActiveSheet as Worksheet;

                    foreach (DataGridViewColumn column in dataGrid.Columns)
                    {
                        if (worksheet != null)
                        {
                            // Excel cells are 1-based, so grid column index 0 goes to sheet column
                            // 1; the headers fill row 1 and the data starts at row 2.
                            worksheet.Cells[excelRowNum, column.Index + 1] = column.HeaderText;
                        }
                    }
                    excelRowNum++;

                    foreach (DataGridViewRow dRow in dataGrid.Rows)
                    {
                        // Formatting every cell as text before writing stops Excel from converting
                        // values that look like numbers or dates.
                        worksheet.Cells.NumberFormat = "@";
                        foreach (DataGridViewColumn column in dataGrid.Columns)
                        {
                            // cell points at the same cell the value goes into, and is used only
                            // for colouring it.
                            Range cell = (Range)worksheet.Cells[excelRowNum, column.Index + 1];
                            worksheet.Cells[excelRowNum, column.Index + 1] = dRow.Cells[column.Index].Value;

                            Color CellBackColor = dRow.DefaultCellStyle.BackColor;
                            Color FontColor = dRow.DefaultCellStyle.ForeColor;

                            // Only rows with an explicit back colour are coloured, and their fore
                            // colour is copied with it. ToWin32 gives the BGR integer Excel
                            // expects, for example 255 for pure red (255,0,0).
                            if (CellBackColor != Color.Empty)
                            {
                                cell.Interior.Color = System.Drawing.ColorTranslator.ToWin32(CellBackColor);
                                cell.Font.Color = System.Drawing.ColorTranslator.ToWin32(FontColor);
                            }
                        }
                        excelRowNum++;
                    }

                    // This instance is neither saved nor quit, so the user takes it over. The
                    // field still refers to it until the next export reassigns it.
                    excel.Visible = true;
                }
                catch (Exception exc)
                {
                    // A FileNotFoundException wrapped as the inner exception is reported as Excel
                    // not being found; every other failure shows the generic report error.
                    if (exc.InnerException != null && exc.InnerException.GetType() == typeof(System.IO.FileNotFoundException))
                    {
                        Error.ShowMessage(MessageCode.ERROR_EXCEL_NOT_FOUND, "");
                    }
                    else
                    {
                        Error.ShowMessage(MessageCode.ERROR_REPORT_FAILED, "");
                    }

                    if (excel != null)
                    {
                        excel.Quit();
                        excel = null;
                    }
                }
            }
            else
            {
                Error.ShowMessage(MessageCode.INFO_EXPORT_NO_DATA, "");
            }
        }





        /// <summary>
        /// Fills a licensed template with session data and saves it to fileNameDst, always as .xls
        /// and never as PDF. A failure shows only a generic message, not the exception text.
        /// </summary>
        private void MakeReportByTemplate(string fileName, string fileNameDst, Session sess, Dictionary<string, bool> fieldsList)
        {
            if (!templateslicensed)
            {
                Error.ShowMessage(MessageCode.ERROR_PURCHASE_LICENSE, "");
                return;
            }

            try
            {
                excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
                // The third argument opens the template read-only, so the template file stays
                // unchanged and the filled copy is written only through SaveAs.
                Workbook workbook = excel.Workbooks.Open(fileName, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                if (excel.Workbooks.Count == 0) excel.Workbooks.Add();
                workbook = excel.ActiveWorkbook;
                // When a workbook is opened, its active sheet is the one that was active when the
                // template was saved, so only that sheet is filled.
                Worksheet worksheet = workbook.ActiveSheet as Worksheet;
                DateTime reportTime = DateTime.Now;

                worksheet = GenerateReport(worksheet, sess, reportTime);
                
                String fileSaved = ExcelFileSave(workbook, fileNameDst);

                if (fileSaved != string.Empty)
                {
                    Error.ShowMessage(MessageCode.INFO_REPORT_SAVED, fileSaved);
                }

                if (excel != null)
                {
                    excel.Quit();
                    excel = null;
                }
            }
            catch (Exception)
            {
                Error.ShowMessage(MessageCode.ERROR_REPORT_FAILED, "");
                if (excel != null)
                {
                    excel.Quit();
                    excel = null;
                }
            }
        }

        /// <summary>
        /// Replaces the whole content of every cell matching term. Find wraps around the sheet, so
        /// the loop ends only because each match is overwritten and no longer matches. LookAt is
        /// left unset, so partial matches depend on Excel's saved Find settings.
        /// </summary>
        private void SetCellValue(string term, object value, Worksheet worksheet)
        {
            Microsoft.Office.Interop.Excel.Range currentFind = worksheet.Cells.Find(term, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            while (currentFind != null)
            {
                worksheet.Cells[currentFind.Row, currentFind.Column] = value;

                currentFind = worksheet.Cells.Find(term, currentFind,
                    Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            }
        }

        /// <summary>
        /// Unlike SetCellValue, replaces only the term inside the cell's text and keeps the rest,
        /// so "Operator: $X$" with value "A" becomes "Operator: A". The cell is read as a string.
        /// </summary>
        private void AddCellValue(string term, object value, Worksheet worksheet)
        {
            Microsoft.Office.Interop.Excel.Range currentFind = worksheet.Cells.Find(term, Type.Missing,
            Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            while (currentFind != null)
            {
                string prevVal = (string)((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[currentFind.Row, currentFind.Column]).Value2;
                prevVal = prevVal.Replace(term, value.ToString());
                worksheet.Cells[currentFind.Row, currentFind.Column] = prevVal;

                currentFind = worksheet.Cells.Find(term, currentFind,
                    Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            }
        }

        /// <summary>
        /// Builds "&lt;folder&gt;\&lt;name&gt;.xls" after cleaning both parts with the Utils
        /// helpers, creates the folder if it is missing, and removes any existing file first. For
        /// example, folder "C:\Reports" and name "run1" give "C:\Reports\run1.xls" when the helpers
        /// leave them unchanged.
        /// </summary>
        private string ExcelFileSave(Workbook workbook, string SaveFolder, string SaveFilename)
        {
            string fullname = Utils.StrTrimNoAllowsPath(Utils.StrTrimIO(SaveFolder)) + @"\" + Utils.StrTrimNoAllowsFilesystem(SaveFilename) + ".xls";

            if (!Directory.Exists(Utils.StrTrimNoAllowsPath(Utils.StrTrimIO(SaveFolder))))
            {
                Directory.CreateDirectory(Utils.StrTrimNoAllowsPath(Utils.StrTrimIO(SaveFolder)));
            }

            // The old file is deleted first so that SaveAs never has to overwrite an existing
            // file.
            if (File.Exists(fullname))
            {
                File.Delete(fullname);
            }

            // xlWorkbookNormal writes the legacy .xls workbook format whatever extension the name
            // has.
            workbook.SaveAs(fullname, XlFileFormat.xlWorkbookNormal,
                Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            return fullname;
        }

        /// <summary>
        /// Uses the destination path as given; only its folder part is cleaned before the check and
        /// creation. That folder runs up to and including the last backslash, so
        /// "C:\Reports\run1.xls" gives "C:\Reports\", and a name with no backslash gives an empty
        /// folder.
        /// </summary>
        private string ExcelFileSave(Workbook workbook, string SaveFilename, bool isPdf = false)
        {
            string fullFolderPath = SaveFilename.Substring(0, SaveFilename.LastIndexOf('\\') + 1);

            if (!Directory.Exists(Utils.StrTrimNoAllowsPath(Utils.StrTrimIO(fullFolderPath))))
            {
                Directory.CreateDirectory(Utils.StrTrimNoAllowsPath(Utils.StrTrimIO(fullFolderPath)));
            }

            if (File.Exists(SaveFilename))
            {
                File.Delete(SaveFilename);
            }

            if (isPdf)
            {
                // Alerts are turned off on this Excel instance so that the export does not stop at
                // a prompt.
                workbook.Application.DisplayAlerts = false;
                workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, SaveFilename);
            }
            else
            {
                workbook.SaveAs(SaveFilename, XlFileFormat.xlWorkbookNormal,
                    Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }            

            // Returns the path unchanged, so callers show exactly the path they passed in.
            return SaveFilename;
        }

        /// <summary>
        /// Fills the template in three passes: the date and time placeholders, the session-wide
        /// $DN...$ series written from the found cell onward, then the numbered $D1...$ to $D15...$
        /// placeholders. Only $DNOW$ and $TNOW$ replace every occurrence; each other placeholder is
        /// handled at its first match only.
        /// </summary>
        private Worksheet GenerateReport(Worksheet worksheet, Session sess, DateTime reportTime)
        {
            SetCellValue("$DNOW$", reportTime.ToShortDateString(), worksheet);
            SetCellValue("$TNOW$", reportTime.ToShortTimeString(), worksheet);

            // $DNMIN$ lays the Min of each measurement across the row to the right, so three
            // measurements found at C5 fill C5, D5 and E5. Clearing the cell first means a session
            // with no measurements leaves it blank rather than showing the placeholder.
            Range curCell = worksheet.Cells.Find("$DNMIN$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    worksheet.Cells[curCellRow, curCellColumn++] = measurement.Min;
                }
            }

            // Same rightward layout as $DNMIN$, using each measurement's Max.
            curCell = worksheet.Cells.Find("$DNMAX$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    worksheet.Cells[curCellRow, curCellColumn++] = measurement.Max;
                }
            }

            // Same rightward layout as $DNMIN$, using each measurement's Avg.
            curCell = worksheet.Cells.Find("$DNAVG$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    worksheet.Cells[curCellRow, curCellColumn++] = measurement.Avg;
                }
            }

            // Writes downward: each measurement's readings are numbered 1 to n in consecutive
            // rows, followed by one blank row. Found at B10 with measurements of 2 and 3 readings,
            // this gives B10=1, B11=2, B12 blank, then B13 to B15 = 1, 2, 3.
            curCell = worksheet.Cells.Find("$DNIDX$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    int operationNum = 1;
                    foreach (DataItem item in measurement.data)
                    {
                        worksheet.Cells[curCellRow++, curCellColumn] = operationNum++;
                    }
                    curCellRow++;
                }
            }
            // Uses the same downward layout with a blank row between measurements, so placeholders
            // put on the same row keep the index, value and time rows aligned.
            curCell = worksheet.Cells.Find("$DNVAL$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    foreach (DataItem item in measurement.data)
                    {
                        worksheet.Cells[curCellRow++, curCellColumn] = item.valDouble();
                    }
                    curCellRow++;
                }
            }
            curCell = worksheet.Cells.Find("$DNTIME$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
            if (curCell != null)
            {
                int curCellRow = curCell.Row;
                int curCellColumn = curCell.Column;
                worksheet.Cells[curCellRow, curCellColumn] = "";
                foreach (Measurement measurement in sess.measurements)
                {
                    foreach (DataItem item in measurement.data)
                    {
                        worksheet.Cells[curCellRow++, curCellColumn] = item.time;
                    }
                    curCellRow++;
                }
            }

            Range operationCell;
            Range valCell;
            Range timeCell;

            Range minCell;
            Range maxCell;
            Range avgCell;

            // Placeholder number i maps to measurement i-1, for i from 1 to 15, so at most fifteen
            // measurements reach the numbered placeholders. Every found placeholder is cleared
            // first, so any placeholder beyond the session's length ends up blank.
            for (int i = 1; i < 16; i++)
            {
                operationCell = worksheet.Cells.Find("$D" + i.ToString() + "IDX$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (operationCell != null)
                {
                    worksheet.Cells[operationCell.Row, operationCell.Column] = "";
                }

                valCell = worksheet.Cells.Find("$D" + i.ToString() + "VAL$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (valCell != null)
                {
                    worksheet.Cells[valCell.Row, valCell.Column] = "";
                }

                timeCell = worksheet.Cells.Find("$D" + i.ToString() + "TIME$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (timeCell != null)
                {
                    worksheet.Cells[timeCell.Row, timeCell.Column] = "";
                }

                minCell = worksheet.Cells.Find("$D" + i.ToString() + "MIN$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (minCell != null)
                {
                    worksheet.Cells[minCell.Row, minCell.Column] = "";
                }

                maxCell = worksheet.Cells.Find("$D" + i.ToString() + "MAX$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (maxCell != null)
                {
                    worksheet.Cells[maxCell.Row, maxCell.Column] = "";
                }

                avgCell = worksheet.Cells.Find("$D" + i.ToString() + "AVG$", Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, true, Type.Missing, Type.Missing);
                if (avgCell != null)
                {
                    worksheet.Cells[avgCell.Row, avgCell.Column] = "";
                }

                // With two measurements, only i=1 and i=2 are filled, while $D3...$ to $D15...$
                // are just cleared.
                if (sess.measurements.Count > i - 1)
                {
                    Measurement measurement = sess.measurements[i - 1];
                    int operationNum = 0;
                    // Readings run straight down from each placeholder with no gaps; operationNum
                    // is the row offset starting at 0, and the index written is operationNum + 1.
                    foreach (DataItem item in measurement.data)
                    {
                        if (operationCell != null)
                        {
                            worksheet.Cells[operationCell.Row + operationNum, operationCell.Column] = operationNum + 1;
                        }
                        if (valCell != null)
                        {
                            worksheet.Cells[valCell.Row + operationNum, valCell.Column] = item.valDouble();
                        }
                        if (timeCell != null)
                        {
                            worksheet.Cells[timeCell.Row + operationNum, timeCell.Column] = item.time;
                        }
                        operationNum++;
                    }

                    // The summary values go into the placeholder cell itself.
                    if (minCell != null)
                    {
                        worksheet.Cells[minCell.Row, minCell.Column] = measurement.Min;
                    }
                    if (maxCell != null)
                    {
                        worksheet.Cells[maxCell.Row, maxCell.Column] = measurement.Max;
                    }
                    if (avgCell != null)
                    {
                        worksheet.Cells[avgCell.Row, avgCell.Column] = measurement.Avg;
                    }
                }
            }

            return worksheet;
        }

        /// <summary>
        /// Lays out each measurement as a block starting at column 1, 6, 11 and so on, with the
        /// report date and time in row 1. fieldsList must contain all eight checkbox keys, because
        /// the Dictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        private Worksheet GenerateReportGeneric(Worksheet worksheet, Session sess, DateTime reportTime, Dictionary<string, bool> fieldsList)
        {
            // The sheet is text-formatted and the numbers are written through ToString, so values
            // appear as the current culture formats them and are not converted by Excel.
            worksheet.Cells.NumberFormat = "@";
            worksheet.Cells[1, 1] = reportTime.ToShortDateString();
            worksheet.Cells[1, 2] = reportTime.ToShortTimeString();

            int row;
            int column = 1;
            foreach (Measurement measurement in sess.measurements)
            {
                //MAC, devicename, serial, operatorname

                //MIN Avg Max

                row = 3;

                // Each checked device field takes one labelled row starting at row 3, with the
                // label in the block's first column and the value in the second.
                if (fieldsList["checkBoxMacAddress"])
                {
                    worksheet.Cells[row, column] = "MAC-address:";
                    worksheet.Cells[row++, column + 1] = measurement.device.type.mac;
                }

                if (fieldsList["checkBoxDeviceName"])
                {
                    worksheet.Cells[row, column] = "Device name:";
                    worksheet.Cells[row++, column + 1] = measurement.device.type.Name;
                }

                if (fieldsList["checkBoxSerialNum"])
                {
                    worksheet.Cells[row, column] = "Serial number:";
                    worksheet.Cells[row++, column + 1] = measurement.device.type.SerialNumber;
                }

                if (fieldsList["checkBoxOperatorName"])
                {
                    worksheet.Cells[row, column] = "Operator name:";
                    worksheet.Cells[row++, column + 1] = measurement.device.type.OperatorName;
                }

                // MIN, AVG and MAX follow directly after the checked device fields; row is not
                // advanced past MAX, because the step below adds the gap.
                worksheet.Cells[row, column] = "MIN:";
                worksheet.Cells[row++, column + 1] = measurement.Min.ToString();

                worksheet.Cells[row, column] = "AVG:";
                worksheet.Cells[row++, column + 1] = measurement.Avg.ToString();

                worksheet.Cells[row, column] = "MAX:";
                worksheet.Cells[row, column + 1] = measurement.Max.ToString();

                // One blank row follows MAX. With all four device fields checked, MIN, AVG and MAX
                // fall on rows 7, 8 and 9 and the readings start on row 11; with none checked,
                // they fall on rows 3 to 5 and the readings start on row 7.
                row += 2;

                int operationNum = 0;
                foreach (DataItem item in measurement.data)
                {
                    // Readings sit under their measurement's block, from its first column.
                    int fieldCounter = column;

                    // Checked reading columns pack to the left in the order number, time, value,
                    // unit; with only value and unit checked, they fill the block's first two
                    // columns.
                    if (fieldsList["checkBoxOperationNum"])
                    {
                        worksheet.Cells[row, fieldCounter++] = (operationNum + 1);
                    }

                    if (fieldsList["checkBoxTime"])
                    {
                        // Only the milliseconds are zero-padded, so 9:05:03.070 appears as 9:5:3.070.
                        worksheet.Cells[row, fieldCounter++] = item.time.Hour.ToString() + ":" + item.time.Minute.ToString() + ":" + item.time.Second.ToString() + "." + item.time.Millisecond.ToString("D3");
                    }

                    if (fieldsList["checkBoxValue"])
                    {
                        worksheet.Cells[row, fieldCounter++] = item.valDouble().ToString();
                    }

                    if (fieldsList["checkBoxUnit"])
                    {
                        // Unit is the last field, so fieldCounter is not advanced, and at most
                        // four of the block's five columns are used.
                        worksheet.Cells[row, fieldCounter] = item.unit;
                    }

                    operationNum++;
                    row++;
                }
                // The next measurement's block starts five columns to the right, so the second one
                // starts at column 6 (F).
                column += 5;
            }
            return worksheet;
        }
    }
}
