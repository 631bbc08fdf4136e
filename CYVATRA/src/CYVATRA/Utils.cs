/*
 * Static helpers for timestamps, hex dumps and cleaning folder names, file names and paths. The
 * two filters share one loop that keeps only characters found in a fixed permitted set. The path
 * filter differs only in also keeping ':', '\' and '/'. No method holds state, so they can be
 * called in any order.
 */
using System;
using System.Text;
using System.Windows.Forms;
using AutoUpdaterDotNET;

// ==========================================================================================================================

namespace CYVATRA
{
    /*=====================================================================================================*/
    public class Utils
    {
        //---------------------------------------------------------------------------------------------
        public Utils()
        {

        }
        //---------------------------------------------------------------------------------------------
        public static long getTimestamp() {
            // Gives whole milliseconds since 1970-01-01 UTC. The cast drops any fractional
            // millisecond.
            return (long) (System.DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }
        //---------------------------------------------------------------------------------------------
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder sb = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                // Each byte becomes two lowercase hex digits plus a space, so { 0x0A, 0xFF } gives
                // "0a ff " with a trailing space.
                sb.AppendFormat("{0:x2} ", b);
            }
            return sb.ToString();
        }
        //---------------------------------------------------------------------------------------------
        public static string StrTrimIO(string SaveFolder)
        {
            // trim "\" to the end
            if (SaveFolder.Length > 0 && SaveFolder.LastIndexOf("\\") == (SaveFolder.Length - 1))
            {
                // Only one trailing backslash is removed, so "C:\Data\\" becomes "C:\Data\".
                return SaveFolder.Substring(0, SaveFolder.LastIndexOf("\\"));
            }
            // Empty strings and strings not ending in a backslash come back unchanged.
            return SaveFolder;
        }
        //---------------------------------------------------------------------------------------------
        public static string StrTrimNoAllowsFilesystem(string str)
        {
            // Permitted set for a single file name: Latin and Cyrillic letters (including і, є,
            // ї), digits, space and a few punctuation marks. Backslash, slash and colon are
            // absent, so "a:\b/c" becomes "abc".
            string StrAllowed = "!&_№@abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890-+,.()абвгдеёжзийклмнопрстуфхцчшщъыьэюяієїАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯІЄЇ ";

            char[] charslist = str.ToCharArray();
            char[] checklist = StrAllowed.ToCharArray();

            int allc = charslist.Length;
            int checkc = checklist.Length;

            str = "";
            for (int i = 0; i < allc; i++)
            {
                // Linear scan of the permitted set for each input character. The comparison is
                // exact, so letter case matters.
                for (int j = 0; j < checkc; j++)
                {
                    if (charslist[i] == checklist[j])
                    {
                        str += charslist[i].ToString();
                        // Stopping at the first match appends each input character at most once.
                        // Kept characters stay in their original order.
                        break;
                    }
                }
            }

            // Input that is empty, or whose characters were all removed, yields an empty string.
            // For example, "Файл?.txt" becomes "Файл.txt".
            return (str.Length > 0) ? str : string.Empty;
        }
        //---------------------------------------------------------------------------------------------
        public static string StrTrimNoAllowsPath(string str)
        {
            // Same filter as StrTrimNoAllowsFilesystem, but ':', '\' and '/' are also allowed so a
            // full path like "C:\Data\x.txt" passes through whole.
            string StrAllowed = "_:\\!&№@abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890-+,.()/абвгдеёжзийклмнопрстуфхцчшщъыьэюяієїАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯІЄЇ ";

            char[] charslist = str.ToCharArray();
            char[] checklist = StrAllowed.ToCharArray();

            int allc = charslist.Length;
            int checkc = checklist.Length;

            str = "";
            for (int i = 0; i < allc; i++)
            {
                for (int j = 0; j < checkc; j++)
                {
                    if (charslist[i] == checklist[j])
                    {
                        str += charslist[i].ToString();
                        break;
                    }
                }
            }

            // As in the file-name filter, "C:\a*b.txt" becomes "C:\ab.txt", and input with nothing
            // permitted yields an empty string.
            return (str.Length > 0) ? str : string.Empty;
        }
        //---------------------------------------------------------------------------------------------
    };
    /*=====================================================================================================*/
};
/*=========================================================================================================*/
