/*
 * Watches bill.txt and card_sale.txt in the application folder from a hidden, minimized 10x10
 * form, and runs Print.print whenever either file's last write time changes. Form4_Load records
 * both times and starts a one-second timer; each tick compares against the recorded times, updates
 * them and prints. printercheck searches the installed printers for two names and either prints or
 * sets errval to 1. All of this shares static state through errval and the two recorded times.
 */
using System;
using System.IO;
using System.Management;
using System.Timers;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace JSON_PRINT
{
    public class Form4 : Form
    {
        /// <summary>
        /// Holds the value returned by the last print() call, or 1 when printercheck finds a
        /// matching printer offline.
        /// </summary>
        public static int errval = 0;

        public static DateTime billlastmodifiedtime;
        public static DateTime cardlastmodifiedtime;
        private static System.Timers.Timer _timer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form4";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.Form4_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        public Form4()
        {
            InitializeComponent();
        }

        private static void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Print printer;
            // A nonzero difference formats as something other than "00:00:00", so a write to
            // either file counts as a change; the non-short-circuit | reads both times on every
            // tick.
            bool changed = (File.GetLastWriteTime(Application.StartupPath + "\\bill.txt") - billlastmodifiedtime).ToString() != "00:00:00" | (File.GetLastWriteTime(Application.StartupPath + "\\card_sale.txt") - cardlastmodifiedtime).ToString() != "00:00:00";
            if (changed)
            {           
                // The new times are stored before printing, so each write triggers only one print;
                // if reading them throws, the timer stops but this tick still prints.
                try
                {
                    billlastmodifiedtime = File.GetLastWriteTime(Application.StartupPath + "\\bill.txt"); 
                    cardlastmodifiedtime = File.GetLastWriteTime(Application.StartupPath + "\\card_sale.txt");
                }
                catch
                {
                    //Stop the timer
                    _timer.Stop();
                }
                printer = new Print();
                errval = printer.print();
            }
        }

        private void Form4_Load(object sender, EventArgs e)
        {
            Directory.CreateDirectory(Application.StartupPath + "/Test");

            // Both times must be seeded before the timer starts; left at DateTime's default, the
            // first tick would see a nonzero difference and print at once.
            billlastmodifiedtime = File.GetLastWriteTime(Application.StartupPath + "\\bill.txt");
            cardlastmodifiedtime = File.GetLastWriteTime(Application.StartupPath + "\\card_sale.txt");

            // Elapsed fires on a thread-pool thread, so _timer_Elapsed runs apart from the form's
            // UI thread.
            _timer = new System.Timers.Timer(1000);  //every second
            _timer.Elapsed += _timer_Elapsed;

            _timer.Enabled = true;
            _timer.Start();
            ShowInTaskbar = false;
        }

        /// <summary>
        /// A matching printer that is offline sets errval to 1 and the search goes on; the first
        /// matching printer that is online prints and ends the method.
        /// </summary>
        public void printercheck()
        {
            ManagementScope scope = new ManagementScope(@"\root\cimv2");
            scope.Connect();
            string name = "";

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer"))
            using (ManagementObjectCollection printers = searcher.Get())
            foreach (ManagementObject queryObj in printers)
            {
                name = queryObj["Name"].ToString().ToLower();
                if (name.Equals("generic / text only") | name.Equals("sii ifd00x (3inch)"))
                {
                    if (queryObj["WorkOffline"].ToString().ToLower().Equals("true"))
                    {
                        errval = 1;
                    }
                    else
                    {
                        Print printer = new Print();
                        errval = printer.print();
                        return;
                    }
                }
            }
        }
    }
}
