/*
 * Serves clipboard requests over standard input and output, printing "ready" and then one reply
 * line per command: "Q" gives the clipboard sequence number, "S" adds any file-drop paths, and "P"
 * sets file-drop paths and gives the new number.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

static class LinkClip {
    [DllImport("user32.dll")]
    static extern uint GetClipboardSequenceNumber();

    /// <summary>
    /// Windows Forms clipboard calls need a single-threaded apartment and throw otherwise.
    /// </summary>
    [STAThread]
    static void Main() {
        var utf8 = new UTF8Encoding(false);
        var stdin = new StreamReader(Console.OpenStandardInput(), utf8);
        // Flushing each line lets the caller read every reply as soon as it is written.
        var stdout = new StreamWriter(Console.OpenStandardOutput(), utf8) { AutoFlush = true };
        stdout.WriteLine("ready");
        string line;
        while ((line = stdin.ReadLine()) != null) {
            try {
                if (line == "Q") {
                    stdout.WriteLine(GetClipboardSequenceNumber());
                }
                else if (line == "S") {
                    var sb = new StringBuilder();
                    sb.Append(GetClipboardSequenceNumber());
                    if (Clipboard.ContainsFileDropList()) {
                        foreach (var path in Clipboard.GetFileDropList()) {
                            sb.Append('\t').Append(path);
                        }
                    }
                    stdout.WriteLine(sb.ToString());
                }
                else if (line.StartsWith("P\t")) {
                    var list = new StringCollection();
                    // For "P\ta\tb" the list holds "a" and "b"; a trailing tab would add an empty
                    // path.
                    list.AddRange(line.Substring(2).Split('\t'));
                    Clipboard.SetFileDropList(list);
                    stdout.WriteLine(GetClipboardSequenceNumber());
                }
                else {
                    stdout.WriteLine("E\tunknown command");
                }
            }
            catch (Exception ex) {
                // Line breaks are flattened so an error stays a single reply line.
                stdout.WriteLine("E\t" + ex.Message.Replace('\r', ' ').Replace('\n', ' '));
            }
        }
    }
}
