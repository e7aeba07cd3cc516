/*
 * Shared helpers for the tests: paths to the program folder and the bundled sample, extraction of
 * the sample into a fresh temp folder, and opening MainForm on a skin. They also give reflection
 * access to members that are not public, and close the next modal form. Parallel runs are disabled
 * for the assembly because the tests change the process-wide current directory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BiSkinTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BiSkinTool.Tests
{
    /// <summary>
    /// Opens the shipped sample skin the way the program does, and reaches MainForm's parts.
    /// </summary>
    static class Skin
    {
        public static string Bin
        {
            // Trailing separators are trimmed so that paths can be built by appending a separator
            // and a name.
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string Sample
        {
            get { return Bin + "\\res\\skin\\示例皮肤.bds"; }
        }

        public static string Extract()
        {
            // A new GUID-named folder for each call gives each test its own copy to edit.
            string dir = Path.GetTempPath() + "biskin-" + Guid.NewGuid().ToString("N");
            BackEdit.ExtractZip(Sample, dir);
            return dir;
        }

        public static MainForm Open(string skinDir)
        {
            // The form is created with the program folder as current directory. With null, no skin
            // is loaded, as the import tests need.
            Directory.SetCurrentDirectory(Bin);
            MainForm form = new MainForm();
            if (skinDir != null)
            {
                form.SkinDir = skinDir;
                form.InitBoard();
            }
            return form;
        }

        public static T Get<T>(object o, string name)
        {
            // Only instance fields that are not public are found. A wrong name gives a null field
            // and a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // Arguments are passed as given, so event handlers need their sender and event args.
            // Only instance methods that are not public are found.
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// Closes the message box that the program shows next, as its OK button does.
        /// </summary>
        public static void PressOkOnNextMessageBox()
        {
            // A WinForms timer ticks on the UI thread, so it can run while a modal loop is active.
            // Every 100 ms it looks for an open modal form, closes the first one it finds and
            // disposes itself so that it stops.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Modal)
                    {
                        timer.Dispose();
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static BiIniOPProxy Proxy(MainForm form)
        {
            return Get<BiIniOPProxy>(form, "_proxy");
        }
    }
}
