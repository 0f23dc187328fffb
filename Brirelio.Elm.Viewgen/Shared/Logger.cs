/*
 * Appends timestamped messages to a log file, filtered by level. Each accepted message reads the
 * whole existing file, writes its lines back, and adds the new message followed by an extra blank
 * line. The overloads without a level treat the message as having the logger's own level.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// <see cref="TextWriter"/> extension to log infos to files with file-size control.
    /// </summary>
    public class Logger : TextWriter
    {
        private LogLevel logLevel;
        private string filename = "Viewgen.log";

        public Logger(string fname, LogLevel level)
        {
            this.filename = fname;
            this.logLevel = level;
        }

        /// <see cref="TextWriter.Write(string)"/>
        public override void Write(string message)
        {
            this.Write(message, this.logLevel);
        }


        /// <see cref="TextWriter.Write(string)"/>
        public void Write(string message, LogLevel aktLevel)
        {
            // Traced by case: a logger at ERROR accepts INFO and ERROR messages, a logger at INFO
            // accepts only INFO, and a logger at OFF accepts nothing. OFF messages and any other
            // level are always dropped.
            switch (aktLevel)
            {
                case LogLevel.OFF:
                    return;
                case LogLevel.INFO:
                    if (this.logLevel.Equals(LogLevel.OFF))
                    {
                        return;
                    }

                    break;
                case LogLevel.ERROR:
                    if (this.logLevel.Equals(LogLevel.INFO) || this.logLevel.Equals(LogLevel.OFF))
                    {
                        return;
                    }

                    break;
                default:
                    return;
            }

            List<string> lines = new List<string>();
            if (File.Exists(this.filename))
            {
                // Reads the old contents first, because the file is reopened below and rewritten
                // from the beginning.
                TextReader reader = new StreamReader(new FileStream(this.filename, FileMode.Open));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }

                reader.Close();
            }

            TextWriter w = new StreamWriter(new FileStream(this.filename, FileMode.OpenOrCreate));
            foreach (string line in lines)
            {
                w.WriteLine(line);
            }

            // The timestamp uses the short date and time formats of the current culture.
            w.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : " + message);
            w.WriteLine("\n");
            w.Close();
        }


        /// <see cref="TextWriter.WriteLine(string)"/>
        public override void WriteLine(string value)
        {
            this.Write(value);
        }

        /// <see cref="TextWriter.WriteLine(string)"/>
        public void WriteLine(string value, LogLevel aktLevel)
        {
            this.Write(value, aktLevel);
        }

        /// <see cref="TextWriter.WriteLine(string)"/>
        public void WriteLine(Exception exception, LogLevel aktLevel)
        {
            this.Write(exception.Message, aktLevel);
        }


        public override System.Text.Encoding Encoding => System.Text.Encoding.Default;
    }
}
