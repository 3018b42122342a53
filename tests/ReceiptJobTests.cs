/*
 * Runs the built program as its own mono process in a temporary folder and checks what reaches the
 * PDF spool folder when receipt files appear there. Shop copies the exe, its libraries and
 * company.txt into the folder, seeds any given files, starts the program and waits until it has
 * made its Test folder. Printer snapshots the spool folder, runs an action, waits for a new PDF
 * with no job left queued, and returns its text. Both test classes read the same spool folder, so
 * they share the printer collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace JSON_PRINT.Tests
{
    /// <summary>
    /// The receipt jobs as a shop runs them: the built exe under mono in a folder of its own,
    /// printing to the stand-in printer of stubs/printer.sh.
    /// </summary>
    [Collection("printer")]
    public class ReceiptJobTests
    {
        /// <summary>
        /// Shared with the other test classes: z18 holds the items, and the second item's long name
        /// and three-decimal subTotal exercise wrapping and truncation.
        /// </summary>
        internal const string Bill = @"{
  ""_id"": ""b1"", ""bill"": ""1001"", ""store_name"": ""Main Store"", ""location_name"": ""Downtown"", ""staff_id"": ""S7"",
  ""time"": {""created"": ""2026-12-13T10:15:30"", ""updated"": ""2026-12-13T10:15:30""},
  ""z18"": [
    {""name"": ""Masala Tea"", ""qty"": ""2"", ""subTotal"": ""40.5"", ""price"": ""20.25""},
    {""name"": ""Cheese Chilli Grilled Sandwich Large"", ""qty"": ""1"", ""subTotal"": ""125.456"", ""price"": ""125.456""}
  ],
  ""sub_total"": ""165.95"", ""total_discount"": ""0"", ""total_vat_tax"": ""8.3"", ""total_service_tax"": ""0"",
  ""round_off"": ""-0.25"", ""due_amount"": ""174"", ""payment_type"": ""cash"", ""is_cod"": ""N"", ""reprint"": ""0""
}";

        const string CardSale = @"{""_id"": ""c1"", ""bill"": ""1002"", ""card_no"": ""6001234567890"", ""card_type"": ""ppc"",
  ""txn_no"": ""TX778"", ""amount"": ""250"", ""balance"": ""750.5"", ""txn_type"": ""recharge card"", ""time"": ""2026-12-13T11:20:00""}";

        [Fact]
        public void Bill_written_after_start_is_printed_and_logged()
        {
            using (var shop = new Shop())
            {
                // Written after the program recorded the folder's file times, so it counts as a
                // new bill.
                string receipt = Printer.Next(() => shop.Write("bill.txt", Bill));

                Assert.Contains("Main Store - Downtown", receipt);
                Assert.Matches(@"Invoice No\. : 1001\s+Partner: S7", receipt);
                Assert.Matches(@"Date: 13/12/2026\s+Time: 10:15:30", receipt);
                Assert.Matches(@"Masala Tea\s+2\s+40\.50", receipt);
                // The name is cut after 25 characters with the rest on the next line, and 125.456
                // becomes 125.45, cut rather than rounded to 125.46.
                Assert.Matches(@"Cheese Chilli Grilled San\s+1\s+125\.45\s+dwich Large", receipt);
                Assert.Matches(@"Sub Total:\s+165\.95", receipt);
                Assert.Matches(@"VAT \(\+\):\s+8\.30", receipt);
                Assert.Matches(@"-0\.25", receipt);
                Assert.Matches(@"Due Amount:\s+174\.00", receipt);
                Assert.Contains("Company Name Pvt. Ltd.", receipt);
                // The log line starts with the record kind and bill number and ends with the due
                // amount as written, 174, not 174.00.
                Assert.Matches(@"^Bill,1001,.+,174$", shop.Log().Single());
            }
        }

        [Fact]
        public void Card_sale_written_after_the_bill_prints_the_card_receipt()
        {
            using (var shop = new Shop(("bill.txt", Bill)))
            {
                string receipt = Printer.Next(() => shop.Write("card_sale.txt", CardSale));

                // The card sale has no staff_id, so Partner S7 comes from the bill seeded before
                // start.
                Assert.Matches(@"Invoice No\. : 1002\s+Partner: S7", receipt);
                Assert.Contains("PPC RECHARGE CARD", receipt);
                Assert.Contains("Card No.: 6001234567890", receipt);
                Assert.Contains("Txn No.: TX778", receipt);
                Assert.Contains("Recharge Card Amount: 250", receipt);
                Assert.Contains("Balance: 750.5", receipt);
                Assert.DoesNotContain("ITEM", receipt);
                Assert.Matches(@"^Cardsale,1002,.+,250$", shop.Log().Single());
            }
        }

        [Fact]
        public void Bill_that_is_not_json_prints_blank_logs_nothing_and_makes_Failed()
        {
            using (var shop = new Shop())
            {
                // The text stops mid-object, so it cannot be parsed.
                string receipt = Printer.Next(() => shop.Write("bill.txt", "{ \"bill\": \"1003\", "));

                // A PDF still appears but holds no text; the Failed folder marks the failure and
                // nothing is logged.
                Assert.Equal("", receipt.Trim());
                Assert.True(Directory.Exists(shop.PathOf("Failed")));
                Assert.Empty(shop.Log());

                // A good bill afterwards still prints, so one failure does not stop the program
                // watching the folder.
                receipt = Printer.Next(() => shop.Write("bill.txt", Bill));
                Assert.Matches(@"Masala Tea\s+2\s+40\.50", receipt);
                Assert.StartsWith("Bill,1001,", shop.Log().Single());
            }
        }

        [Fact]
        public void Receipts_already_in_the_folder_at_start_are_not_printed()
        {
            using (var shop = new Shop(("bill.txt", Bill), ("card_sale.txt", CardSale)))
            {
                var before = Printer.Receipts();
                // Waits so that a print of the seeded files, had one started, would have time to
                // reach the spool folder.
                Thread.Sleep(3500);

                Assert.False(Directory.Exists(shop.PathOf("Start")));
                Assert.Empty(shop.Log());
                Assert.Equal(before, Printer.Receipts());
            }
        }
    }

    /// <summary>A folder of its own with the built program running in it.</summary>
    sealed class Shop : IDisposable
    {
        /// <summary>
        /// A new GUID for each Shop keeps its folder apart from any other run's.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "json_print_" + Guid.NewGuid().ToString("N"));
        readonly Process program;

        public Shop(params (string name, string text)[] files)
        {
            Directory.CreateDirectory(dir);
            foreach (var file in new[] { "JSON_PRINT.exe", "Newtonsoft.Json.dll", "System.Management.dll", "company.txt" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), PathOf(file));
            foreach (var file in files)
                Write(file.name, file.text);
            // Standard error is captured so an exit at start can be reported below.
            program = Process.Start(new ProcessStartInfo("mono", "JSON_PRINT.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true });
            // The Test folder shows the form has loaded; an early exit also ends the wait.
            Printer.WaitFor(() => Directory.Exists(PathOf("Test")) || program.HasExited, "the program to load");
            if (program.HasExited)
                throw new InvalidOperationException("the program exited: " + program.StandardError.ReadToEnd());
            Thread.Sleep(1000); // Form4_Load makes Test before it records the files' times
        }

        public string PathOf(string name) => Path.Combine(dir, name);

        public void Write(string name, string text) => File.WriteAllText(PathOf(name), text);

        public string[] Log() => File.Exists(PathOf("Log/Log.txt")) ? File.ReadAllLines(PathOf("Log/Log.txt")) : new string[0];

        public void Dispose()
        {
            // Killed before its folder is deleted; WaitForExit keeps the delete from running while
            // the process still holds files there.
            program.Kill();
            program.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    /// <summary>Reads back what the stand-in printer of stubs/printer.sh turned into PDFs.</summary>
    static class Printer
    {
        const string Folder = "/var/spool/cups-pdf/receipts";

        /// <summary>
        /// Sorted so two snapshots compare equal element by element.
        /// </summary>
        public static string[] Receipts() => Directory.GetFiles(Folder, "*.pdf").OrderBy(f => f).ToArray();

        /// <summary>Runs the action and returns the text of the one receipt it printed.</summary>
        public static string Next(Action action)
        {
            var before = Receipts();
            action();
            string[] added = null;
            // Done only when a new PDF exists and lpstat -o prints nothing, that is, no job is
            // still queued.
            WaitFor(() => (added = Receipts().Except(before).ToArray()).Length > 0 && Run("lpstat", "-o") == "", "a receipt");
            // The -layout option keeps columns apart so the tests' patterns with \s+ between
            // fields match; Single throws if the action added more than one PDF.
            return Run("pdftotext", "-layout \"" + added.Single() + "\" -");
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            // Polls every 200 ms and gives up after 60 seconds with a TimeoutException naming what
            // was awaited.
            for (var watch = Stopwatch.StartNew(); !condition(); Thread.Sleep(200))
                if (watch.Elapsed > TimeSpan.FromSeconds(60))
                    throw new TimeoutException("waited a minute for " + what);
        }

        public static string Run(string command, string arguments)
        {
            var info = new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
