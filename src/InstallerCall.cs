/*
 * Holds a list of installer entries and launches them one after another. RunInstallers walks the
 * list and, through RunInstall, finds each entry by file name and hands it to ExecuteInstall.
 * ExecuteInstall skips entries whose Arch differs from the ARCH setting, resolves a wildcard name
 * to its first match, and builds the argument string from configuration values. When
 * LAUNCH_INSTALLER is "yes" it starts the process and waits for it to exit. The first exception
 * stops the run and reaches the caller.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using Configuration;
using System.Diagnostics;
using System.Windows.Forms;

namespace setup
{
    class InstallerCall
    {
        /// <summary>
        /// Starts as an empty list. The setter replaces it, and getInstallerData returns the same
        /// reference, so entries added through either one are the entries RunInstallers sees.
        /// </summary>
        ArrayList _installerData;
        public ArrayList InstallerData
        {
            get
            {
                return _installerData;
            }
            set
            {
                _installerData = value;
            }
        }

        public InstallerCall()
        {
            _installerData = new ArrayList();
        }

        /// <summary>
        /// Only the first element returned by FileGlob.GetFiles is used. No match throws rather
        /// than launching nothing.
        /// </summary>
        private string ResolveWildcard(string name)
        {
            Configuration.Log.write("Resolving wildcard: " + name);
            string[] matches = FileGlob.GetFiles(name);
            if (matches.Length == 0)
            {
                throw new Exception("No files matched wildcard '" + name + "'");
            }
            return matches[0];
        }

        private void ExecuteInstall(InstallerCallData data)
        {
            string filename = "";
            string installerArgs = "";
            try
            {
                // Compared as exact strings, so an entry whose Arch is null or differs in case is
                // skipped with only a log line.
                if (data.Arch != Configuration.InstallerConfiguration.Get("ARCH"))
                {
                    Configuration.Log.write("Not launching " + data.Filename + " because its architecture doesnt match the host os "); 
                    return;
                }

                if (data.Filename.Contains("*"))
                {
                    filename = ResolveWildcard(data.Filename);
                }
                else
                {
                    filename = data.Filename;
                }

                Configuration.Log.write("Program name: " + filename);

                if (filename.Length < 1)
                {
                    throw new Exception("Unable to establish installer filename");
                }

                // Each key is the literal switch text, and its first value is a configuration name
                // rather than the argument itself. Example: key "/LOG=" with value name LOGFILE
                // set to C:\a.log appends /LOG="C:\a.log" and a space. Key "/D=" with INSTALLDIR
                // set to C:\App appends /D=C:\App without quotes. Extra values under the same key
                // are ignored.
                int x = 0;
                NameValueCollection nvc = data.CommandLineArguments;
                for (x = 0; x < nvc.Count; x++)
                {
                    string key = nvc.GetKey(x);
                    string[] values = nvc.GetValues(x);
                    string value = Configuration.InstallerConfiguration.Get(values[0]);
                    if (nvc.GetKey(x) != "/D=")
                    {
                        installerArgs += key + "\"" + value + "\" ";
                    }
                    else
                    {
                        installerArgs += key + value + " ";
                    }

                }

                Configuration.Log.write("Executing: " + filename + " " + installerArgs);

                // With any other LAUNCH_INSTALLER value the command line is only logged.
                // WaitForExit makes installers run strictly in sequence. The exit code is logged
                // but does not stop the run.
                if (Configuration.InstallerConfiguration.Get("LAUNCH_INSTALLER") == "yes")
                {
                    using (Process process = System.Diagnostics.Process.Start(filename, installerArgs))
                    {
                        process.WaitForExit();
                        Configuration.Log.write("Exit code: " + process.ExitCode);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the first entry whose Filename equals name exactly. Because RunInstallers passes
        /// file names, two entries with the same Filename both resolve to the first one, which then
        /// runs twice.
        /// </summary>
        public void RunInstall(string name)
        {
            foreach (InstallerCallData data in InstallerData)
            {
                if (data.Filename == name)
                {
                    ExecuteInstall(data);
                    return;
                }
            }
            throw new Exception("Unable to find install package '" + name + "'");
        }

        public void RunInstallers()
        {
            // An empty list is treated as an error rather than a no-op.
            if (InstallerData.Count < 1)
            {
                throw new Exception("No install packages configured");
            }


            try
            {
                foreach (InstallerCallData data in InstallerData)
                {
                    RunInstall(data.Filename);
                }
            }
            catch
            {
                throw;
            }
        }

        public ArrayList getInstallerData()
        {
            return InstallerData;
        }
    }

    class InstallerCallData
    {
        string _FileName;
        string _InstallerVariable;
        string _Arch;
        NameValueCollection _CommandLineArguments;
        public InstallerCallData()
        {
            CommandLineArguments = new NameValueCollection();
        }
        public string Filename
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        public string InstallerVariable
        {
            get
            {
                return _InstallerVariable;
            }
            set
            {
                _InstallerVariable = value;
            }
        }
        public string Arch
        {
            get
            {
                return _Arch;
            }
            set
            {
                _Arch = value;
            }
        }
        public NameValueCollection CommandLineArguments
        {
            get
            {
                return _CommandLineArguments;
            }
            set
            {
                _CommandLineArguments = value;
            }
        }

    }
}
