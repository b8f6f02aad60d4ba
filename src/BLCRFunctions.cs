/*
 * Provides two helpers: FileGlob expands a list of wildcard patterns into the full paths of
 * matching files, and Logger writes lines to a text file that is created or overwritten when the
 * Logger is constructed and stays open until Close.
 */
using System;
using System.Collections.Generic;

namespace setup
{
    internal class FileGlob
    {
        public static string[] GetFiles(string patternlist)
        {
            // 'patternlist' is a string of patterns, separated by invalid path chars
            // ex. "setup-g?.xml|tst*_pak.html"

            List<string> files = new List<string>();
            string[] patterns = patternlist.Split(System.IO.Path.GetInvalidPathChars());
            foreach (string p in patterns)
            {
                string dir = System.IO.Path.GetDirectoryName(p);
                // A pattern with no directory part, such as "tst*_pak.html", is searched for in
                // the current working directory.
                if (String.IsNullOrEmpty(dir)) dir = System.IO.Directory.GetCurrentDirectory();
                files.AddRange(System.IO.Directory.GetFiles(System.IO.Path.GetFullPath(dir), System.IO.Path.GetFileName(p)));
            }

            return files.ToArray();
        }
    }

    class Logger
    {
        System.IO.TextWriter FileHandle;

        public Logger(string fname)
        {
            FileHandle = new System.IO.StreamWriter(fname);
        }

        public void Close()
        {
            FileHandle.Close();
        }

        public void write(string line)
        {
            FileHandle.WriteLine(line);
            // The flush after every line keeps the file up to date even if Close is never reached.
            FileHandle.Flush();
        }
    }
}
