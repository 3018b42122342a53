/*
 * Calls Form4.printercheck in this process and checks Form4.errval: 3 after a printed receipt, 1
 * with the receipt queue disabled, and 2 when drawing the page fails. The sample bill and
 * company.txt are staged in Application.StartupPath, where the method reads them. The finally
 * block re-enables the queue and removes what was staged or created.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JSON_PRINT.Tests
{
    /// <summary>
    /// Form4.printercheck as a caller runs it, in this process: under dotnet test its receipt files
    /// are read from the test host's folder (Application.StartupPath).
    /// </summary>
    [Collection("printer")]
    public class PrintercheckTests
    {
        [Fact]
        public void Printercheck_prints_when_the_receipt_printer_is_up_reports_1_when_it_is_disabled_and_2_when_the_page_fails()
        {
            string folder = Application.StartupPath;
            string[] written = { "company.txt", "bill.txt", "Log", "Start", "Failed" };
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "company.txt"), Path.Combine(folder, "company.txt"), true);
            File.WriteAllText(Path.Combine(folder, "bill.txt"), ReceiptJobTests.Bill);
            try
            {
                var form = new Form4();
                string receipt = Printer.Next(() => form.printercheck());
                Assert.Equal(3, Form4.errval);
                Assert.Matches(@"Masala Tea\s+2\s+40\.50", receipt);
                Assert.StartsWith("Bill,1001,", File.ReadAllLines(Path.Combine(folder, "Log", "Log.txt")).Single());

                // With the queue disabled no page should come out, so Printer.Next is not used
                // here.
                Printer.Run("cupsdisable", "receipt");
                form.printercheck();
                Assert.Equal(1, Form4.errval);
                // Only a printed run adds to the log, so it stays at one line.
                Assert.Single(File.ReadAllLines(Path.Combine(folder, "Log", "Log.txt")));

                // A page that throws while drawing (an empty amount) is reported as failed, not 3.
                Printer.Run("cupsenable", "receipt");
                File.WriteAllText(Path.Combine(folder, "bill.txt"), ReceiptJobTests.Bill.Replace(@"""due_amount"": ""174""", @"""due_amount"": """""));
                Printer.Next(() => form.printercheck());
                Assert.Equal(2, Form4.errval);
                Assert.Single(File.ReadAllLines(Path.Combine(folder, "Log", "Log.txt")));
            }
            finally
            {
                // Re-enabled here as well, so a failed assertion does not leave the queue stopped
                // for the other tests.
                Printer.Run("cupsenable", "receipt");
                foreach (string name in written.Select(name => Path.Combine(folder, name)))
                {
                    // File.Delete does nothing for a name that no longer exists, so one pass
                    // covers both files and folders.
                    if (Directory.Exists(name)) Directory.Delete(name, true);
                    File.Delete(name);
                }
            }
        }
    }
}
