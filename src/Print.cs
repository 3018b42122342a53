/*
 * Prints one receipt page built from JSON text files kept beside the executable. print() creates a
 * PrintDocument, hooks pdoc_PrintPage and calls Print, then returns the errval code the handler
 * left. The handler reads company.txt and picks the card-sale layout or the bill layout by which
 * of card_sale.txt and bill.txt was written later. It deserializes the files with Json.NET and
 * draws every row top-down, adding a row height to a running Offset after each draw. It then
 * appends a comma-separated line to Log/Log.txt, while pad, firstspace, trunc and CharsToTitleCase
 * format single fields for the fixed-width columns.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JSON_PRINT
{
    class Print
    {
        /// <summary>
        /// Replaced on every print() call; only the page handler attached in print() draws on it.
        /// </summary>
        PrintDocument pdoc = null;
        
        /// <summary>
        /// Status returned by print(): 3 when the page was drawn and logged without an exception, 2
        /// when the handler threw, and 0 if no page handler has run yet on this instance. print()
        /// does not reset it, so a later call on the same instance starts from the previous value.
        /// </summary>
        public int errval = 0;

        /// <summary>
        /// Print raises the page event before it returns, so the errval read afterwards belongs to
        /// this job. The handler never sets HasMorePages, so each job is a single page.
        /// </summary>
        public int print()
        {
            pdoc = new PrintDocument();
            pdoc.PrintPage += new PrintPageEventHandler(pdoc_PrintPage);
            pdoc.Print();
            return errval;
        }    
        
        /// <summary>
        /// Draws the whole receipt for one page. Both layouts read bill.txt for the header fields
        /// in k; the card-sale layout adds card_sale.txt and the bill layout adds item rows from
        /// ip. Any exception from reading, parsing, converting or drawing ends the handler through
        /// the outer catch.
        /// </summary>
        private void pdoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                if (!System.IO.Directory.Exists(Application.StartupPath + "/Start"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "/Start");
                }

                // Every row is drawn at x = startX and y = startY + Offset in this Graphics' page
                // units; startX and startY stay 0, so Offset alone sets each row's vertical
                // position.
                Graphics graphics = e.Graphics;

                int startX = 0;
                int startY = 0;
                // Offset grows after each row: 20 for an ordinary row, 13 for a row followed by a
                // dashed rule so the rule sits closer, and other steps where the layout tightens
                // or leaves blank paper.
                int Offset = 0;
                func fn = new func();

                string cd = "";
                string cardsaledata = "";
                string logline = "";
                // Company details are read first because both layouts can end with the
                // registered-office block drawn from comp.
                cd = fn.readdata(Application.StartupPath + "\\company.txt");
           
                // errval is left at 2 while a parse is running and set to 3 after it succeeds; the
                // catch below sets it back to 2, so a value of 2 returned from print() shows that a
                // JSON read, a parse or the drawing of the page threw.
                errval = 2;

                Itemsparser ip = new Itemsparser();
                Key k = new Key();
                Company comp = new Company();
                card_sale cs = new card_sale();

                // A null result is not checked here; it surfaces only when a later line reads
                // comp's fields, and the outer catch then sets errval to 2.
                comp = JsonConvert.DeserializeObject<Company>(cd);
                
                errval = 3;

                int readfromcardsale = 0;

                // The later-written file wins: card_sale.txt strictly newer than bill.txt selects
                // the card-sale layout, and equal times select the bill layout. A missing file
                // reports the earliest file time instead of throwing.
                if (System.IO.File.GetLastWriteTime(Application.StartupPath + "\\card_sale.txt") > System.IO.File.GetLastWriteTime
                    (Application.StartupPath + "\\bill.txt"))
                {
                    readfromcardsale = 1;
                }

                if (readfromcardsale == 1)
                {
                    // The card-sale layout still needs bill.txt, because k supplies the store,
                    // location and staff header fields.
                    cd = fn.readdata(Application.StartupPath + "\\bill.txt");

                    errval = 2;

                    k = JsonConvert.DeserializeObject<Key>(cd);

                    ip.parseitems(cd);

                    errval = 3;

                    cardsaledata = fn.readdata(Application.StartupPath + "\\card_sale.txt");

                    errval = 2;

                    cs = JsonConvert.DeserializeObject<card_sale>(cardsaledata);

                    errval = 3;

                    graphics.DrawString("                         ELSALOR", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("                     " + k.store_name + " - " + k.location_name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;

                    // Log fields in order: record kind, bill number, sale time, print time,
                    // amount. Values are joined with bare commas and no quoting, so a value
                    // containing a comma adds a column.
                    logline = "Cardsale" + "," + cs.bill + "," + cs.time + "," + System.DateTime.Now + "," + cs.amount;

                    // pad widens the invoice number to at least 7 characters so the Partner label
                    // starts at the same place for short numbers; "123" becomes "123" plus four
                    // spaces, while longer numbers pass through unchanged and push the label
                    // right.
                    graphics.DrawString("Invoice No. : " + pad(cs.bill,7) + "                   Partner: " + k.staff_id, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    // The date is formatted explicitly, while the time is the part of the
                    // culture's default date-time text after its first space, found by firstspace.
                    // The pad to 5 adds nothing to a 10-character date, since 5 minus 10 is
                    // negative and its loop never runs. With no space in the text, firstspace
                    // returns the full length and the time is empty.
                    graphics.DrawString("Date: " + pad(cs.time.ToString("dd/MM/yyyy"),5) + "                     Time: " + cs.time.ToString().Substring(firstspace(cs.time.ToString())), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    // Only PPC and PPA card types draw a body; any other type leaves just the
                    // header on the page, but the log line is still written. A null card_type
                    // throws and ends the page through the outer catch.
                    if (cs.card_type.ToUpper() == "PPC" || cs.card_type.ToUpper() == "PPA")
                    {
                        graphics.DrawString("                   " + cs.card_type.ToUpper() + " " + cs.txn_type.ToUpper(), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Card No.: " + cs.card_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Txn No.: " + cs.txn_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        // CharsToTitleCase yields characters lazily, so they are collected into an
                        // array to build the string; a transaction type such as "LOAD VALUE" reads
                        // "Load Value".
                        string result = new string(CharsToTitleCase(cs.txn_type).ToArray());
                        graphics.DrawString(result + " Amount: " + cs.amount, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;

                        // The balance row appears only for a positive value; a value that does not
                        // convert to a number throws and ends the page through the outer catch.
                        if (Convert.ToDouble(cs.balance) > 0)
                        {
                            graphics.DrawString("Balance: " + cs.balance, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }

                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("                   THANK YOU. VISIT AGAIN", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 13;
                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;

                        graphics.DrawString("                   Registered Office", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString(comp.name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString(comp.address, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString(comp.city, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("TIN:" + comp.TIN, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("STN:" + comp.STN, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 13;
                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        // The lone dot drawn 80 units below the last rule places printed content
                        // that far down the page, leaving blank paper under the receipt.
                        Offset = Offset + 80;
                        graphics.DrawString(" . ", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 60; 
                    }
                    
                }
                else
                {
                    // Besides company.txt the bill layout reads only bill.txt: Key supplies the
                    // header, totals, customer and card fields, and the item rows come from ip
                    // after parseitems has taken the same text.
                    cd = fn.readdata(Application.StartupPath + "\\bill.txt");

                    errval = 2;

                    k = JsonConvert.DeserializeObject<Key>(cd);

                    ip.parseitems(cd);

                    errval = 3;

                    graphics.DrawString("                         ELSALOR", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("                     " + k.store_name + " - " + k.location_name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;

                    // Bill log lines use the creation time from k.time and the due amount, in the
                    // same column order as card-sale lines.
                    logline = "Bill" + "," + k.bill + "," + k.time.created + "," + System.DateTime.Now + "," + k.due_amount;
                    graphics.DrawString("Invoice No. : " + pad(k.bill,7) + "                   Partner: " + k.staff_id, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("Date: " + pad(k.time.created.ToString("dd/MM/yyyy"),5) + "                     Time: " + k.time.created.ToString().Substring(firstspace(k.time.created.ToString())), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 18;
                    // The header spacing is set by hand to sit over the quantity and amount
                    // columns produced by PadLeft(50) and PadLeft(73) in the rows below.
                    graphics.DrawString("ITEM                                      " + "QTY         " + "AMOUNT", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 10;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;

                    // Rows are drawn for indices from 0 up to the value ip.min returns for the
                    // three counters, and each index reads arrname, arrqty and arrprice together,
                    // so the three arrays must line up index by index.
                    for (int i = 0; i < ip.min(ip.indname, ip.indprice, ip.indqty); i++)
                    {
                        // Names over 25 characters wrap once: characters 0 to 24 go on the row
                        // with quantity and amount, the rest on the next row alone. A 30-character
                        // name gives a 25-character row and a 5-character row and advances Offset
                        // by 40; a remainder longer than 25 is not wrapped again.
                        if (ip.arrname[i].Length > 25)
                        {
                            graphics.DrawString(ip.arrname[i].Substring(0, 25), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            // Quantity and amount share the item's Y position and are placed in
                            // columns by left-padding to 50 and, after a leading space, 73 characters.
                            // This lines up only with the receipt printer's font widths.
                            graphics.DrawString(ip.arrqty[i].PadLeft(50), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            graphics.DrawString(" " + trunc(ip.arrprice[i], 2).PadLeft(73), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            graphics.DrawString(ip.arrname[i].Substring(25), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        else
                        {
                            // Names of up to 25 characters take a single row, advancing Offset by
                            // 20.
                            graphics.DrawString(ip.arrname[i], new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            graphics.DrawString(ip.arrqty[i].PadLeft(50), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            // The same leading space as on the wrapped rows above keeps the amount
                            // column in line. Changing either one moves the amount column.
                            graphics.DrawString(" " + trunc(ip.arrprice[i], 2).PadLeft(73), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                    }

                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;

                    double discount = 0.0;
                    // With a discount, the discount figure shares a row with Sub Total and the
                    // coupon code shares the next row with VAT; without one the same Sub Total and
                    // VAT rows are drawn alone. A null coupon_code throws here and ends the page
                    // through the outer catch.
                    if (Convert.ToDouble(k.total_discount) > 0)
                    {
                        graphics.DrawString("Discount Amount:" + k.total_discount, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        // " ".PadRight(44) yields 44 spaces before the label. In the total rows,
                        // the fixed run of spaces before each figure plus the 9-character width
                        // trunc returns sets the right edge of the amount column.
                        graphics.DrawString(" ".PadRight(44) + "Sub Total:   ", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                 " + trunc(k.sub_total, 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        discount = Convert.ToDouble(trunc(k.total_discount, 2));
                        graphics.DrawString("via " + k.coupon_code.ToUpper(), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        // VAT is always printed, even when zero. It is converted to a double and
                        // back to text before trunc, while the other totals pass their text
                        // straight to trunc.
                        double vat = Convert.ToDouble(k.total_vat_tax);
                        graphics.DrawString("VAT (+):  ".PadLeft(56), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                  " + trunc(vat.ToString(), 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }
                    else
                    {
                        graphics.DrawString(" ".PadRight(44) + "Sub Total:   ", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                 " + trunc(k.sub_total, 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        double vat = Convert.ToDouble(k.total_vat_tax);
                        graphics.DrawString("VAT (+):  ".PadLeft(56), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                  " + trunc(vat.ToString(), 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }
                    // Service tax prints only when positive. Round-off prints for any non-zero
                    // value, so a negative adjustment such as "-0.456" appears as "-0.45" after
                    // trunc.
                    double stax = Convert.ToDouble(k.total_service_tax);
                    if (stax > 0)
                    {
                        graphics.DrawString("Service Tax (+):  ".PadLeft(52), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                  " + trunc(k.total_service_tax, 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }
                    if (Convert.ToDouble(k.round_off) != 0)
                    {
                        graphics.DrawString("Rounding Off:  ".PadLeft(52), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        graphics.DrawString("                                                                  " + trunc(k.round_off, 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }

                    // Due Amount is printed on every bill, whatever the other totals are.
                    graphics.DrawString("  Due Amount:  ".PadLeft(52), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    graphics.DrawString("                                                                 " + trunc(k.due_amount, 2), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;

                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    // Delivery details print only when is_cod is "Y", compared without regard to
                    // case.
                    if (k.is_cod.ToUpper() == "Y")
                    {
                        string channel = "";
                        // The channel tag is COC for customer care and OLO for olo, compared
                        // case-insensitively; any other channel name prints empty parentheses.
                        if (k.booking_channel_name.ToLower() == "customer care")
                        {
                            channel = "COC";
                        }
                        else if (k.booking_channel_name.ToLower() == "olo")
                        {
                            channel = "OLO";
                        }
                        graphics.DrawString("                  CHAI ON CALL ORDER (" + channel + ")", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Order No: " + k.order_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        // TimeOfDay.ToString() gives hours, minutes, seconds and, when non-zero, a
                        // seven-digit fraction, so the first 8 characters are hh:mm:ss;
                        // "14:05:09.1234567" becomes "14:05:09".
                        graphics.DrawString("Packed At: " + System.DateTime.Now.TimeOfDay.ToString().Substring(0, 8), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Company Name: " + k.customer.company_name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Customer Name: " + k.customer.name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Phone: " + k.customer.phone_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;

                        // Building, floor and flat rows appear only when their text is non-empty;
                        // city, locality with sub-locality, and landmark always print.
                        if(k.customer.building != "" && k.customer.building.Length > 0)
                        {
                            graphics.DrawString("Building: " + k.customer.building, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        if (k.customer.floor != "" && k.customer.floor.Length > 0)
                        {
                            graphics.DrawString("Floor: " + k.customer.floor, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        if (k.customer.flat != "" && k.customer.flat.Length > 0)
                        {
                            graphics.DrawString("Flat: " + k.customer.flat, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }

                        graphics.DrawString("City: " + k.customer.city, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString(k.customer.locality + ", " + k.customer.sub_locality, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        graphics.DrawString("Landmark: " + k.customer.land_mark, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 13;

                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }

                    // PPC and PPA payments share one block. A FREEBIE transaction prints only the
                    // PPA FREEBIE title, whichever of the two the payment type is, and skips the
                    // card rows.
                    if (k.payment_type.ToUpper() == "PPC" || k.payment_type.ToUpper() == "PPA")
                    {
                        if(k.card.txn_type.ToUpper() == "FREEBIE")
                        {
                            graphics.DrawString("                   PPA FREEBIE", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        else
                        {
                            if (k.payment_type.ToUpper() == "PPC")
                            {
                                graphics.DrawString("                   PPC Sale", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                                Offset = Offset + 20;
                            }
                            if (k.payment_type.ToUpper() == "PPA")
                            {
                                graphics.DrawString("                   PPA Sale", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                                Offset = Offset + 20;
                            }
                            graphics.DrawString("Card No.: " + k.card.no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            graphics.DrawString("Txn No.: " + k.card.txn_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            graphics.DrawString("Redeem Amount: " + k.card.redeem_amount, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            if (k.card.balance != "" && Convert.ToDouble(k.card.balance) > 0)
                            {
                                graphics.DrawString("Balance: " + k.card.balance, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                                Offset = Offset + 20;
                            }
                        }
                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }
                    // The work-order block needs both payment_type and customer.type to be "caw",
                    // compared case-insensitively.
                    if (k.payment_type.ToLower() == "caw" && k.customer.type.ToLower() == "caw")
                    {
                        graphics.DrawString("                   CHAI ON WORK ORDER", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        // Company names over 27 characters split at index 26: the first 26 go
                        // after the label and the rest on the next row, so a 30-character name
                        // prints as 26 plus 4. A name of exactly 27 characters stays on one row.
                        if (k.customer.company_name.Length > 27)
                        {
                            graphics.DrawString("Company Name :" + k.customer.company_name.Substring(0, 26), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            graphics.DrawString(k.customer.company_name.Substring(26), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        else if (k.customer.company_name.Length <= 27)
                        {
                            graphics.DrawString("Company Name :" + k.customer.company_name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        graphics.DrawString("Phone :" + k.customer.phone_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                        // Addresses over 34 characters split the same way at index 34, so a
                        // 40-character address prints 34 characters after the label and 6 on the
                        // next row.
                        if (k.customer.address.Length > 34)
                        {
                            graphics.DrawString("Address :" + k.customer.address.Substring(0, 34), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                            graphics.DrawString(k.customer.address.Substring(34), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        else if (k.customer.address.Length <= 34)
                        {
                            graphics.DrawString("Address :" + k.customer.address, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                            Offset = Offset + 20;
                        }
                        graphics.DrawString("DC Challan :" + k.customer.challan_no, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 13;
                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }

                    graphics.DrawString("                   THANK YOU. VISIT AGAIN", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    
                    graphics.DrawString("                   Registered Office", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString(comp.name, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString(comp.address, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString(comp.city, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("TIN:" + comp.TIN, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 20;
                    graphics.DrawString("STN:" + comp.STN, new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 13;
                    graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                    // The message row and its rule are drawn only if comp.message converts to
                    // text; an exception here is swallowed so the rest of the page still prints.
                    // Offset is raised before the draw, so a failed message still leaves a 20-unit
                    // gap above the following rows.
                    try
                    {
                        Offset = Offset + 20;
                        graphics.DrawString(comp.message.ToString(), new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 13;
                        graphics.DrawString("-------------------------------------------", new Font("", 12), new SolidBrush(Color.Black), startX, startY + Offset);
                        Offset = Offset + 20;
                    }
                    catch
                    {

                    }
                    // A reprint count above zero adds the duplicate-copy notice. The dot 80 units
                    // lower follows in every case, leaving blank paper under the receipt.
                    if (Convert.ToInt32(k.reprint) > 0)
                    {
                        graphics.DrawString("                   THIS IS A DUPLICATE COPY", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    }
                    Offset = Offset + 80;
                    graphics.DrawString(" . ", new Font("", 8), new SolidBrush(Color.Black), startX, startY + Offset);
                    Offset = Offset + 60; 
                }

                // Logging comes last, so a line is appended only when every draw above finished
                // without an exception; a failed page writes nothing to the log.
                if (!System.IO.Directory.Exists(Application.StartupPath + "/Log"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "/Log");
                }
                // savetotext appends to Log.txt and creates the file if it does not exist. An
                // error while writing it is caught below and sets errval to 2, even though the
                // page was already drawn.
                savetotext(Application.StartupPath + "/Log/Log.txt", logline);

            }
            catch (Exception)
            {
                // The exception is discarded, and only errval and the Failed folder record that
                // the page failed. The handler returns normally, so whatever was drawn before the
                // throw is still sent to the printer.
                errval = 2;
                if (!System.IO.Directory.Exists(Application.StartupPath + "/Failed"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "/Failed");
                }
            }
        }

        /// <summary>
        /// Appends spaces until str reaches totallen characters. When str is already that long or
        /// longer, len is zero or negative, the loop does not run and str comes back unchanged.
        /// pad("42", 7) returns "42" followed by five spaces.
        /// </summary>
        public string pad(string str, int totallen)
        {
            int len = totallen - str.Length;
            for(int i = 0;i < len;i++)
            {
                str += " ";
            }
            return str;
        }

        /// <summary>
        /// Returns the index just past the first space, or the string length when there is none, so
        /// Substring of the result gives the text after the first space or an empty string. "ab cd"
        /// gives 3 and "abc" also gives 3.
        /// </summary>
        public int firstspace(string str)
        {
            int next = 0;
            
            for(next = 0; next < str.Length;next++)
            {
                if (str[next] == ' ')
                    return ++next;
            }


                
            return next;
        }

        /// <summary>
        /// Opens the file in append mode, which creates it when missing, then writes str with a
        /// line break and closes it. The return value is always 0; failures reach the caller as
        /// exceptions.
        /// </summary>
        public int savetotext(string path,string str)
        {
            var fs = new StreamWriter(path, true);
            fs.WriteLine(str);
            fs.Close();
            return 0;
        }

        /// <summary>
        /// Cuts a number's text to the given decimal places without rounding, then formats it with
        /// two decimals and left-pads it to 9 characters so totals right-align. With places 2,
        /// "12.3456" keeps "12.34" and prints as "    12.34", and "7" has no dot and prints as "
        /// 7.00". The "0.00" format fixes two decimals whatever places is; every call passes 2.
        /// Empty text throws in the conversion.
        /// </summary>
        public string trunc(string str, int places)
        {
            string res = "";
            int count = 0;
            int virtualplace = 0;
            char c;
            for (int i = 0; i < str.Length; i++)
            {
                c = str[i];
                if (c == '.')
                {
                    virtualplace = 1;
                }
                if (virtualplace == 1)
                {
                    count++;
                }
                // count includes the '.', so the loop keeps the dot plus the requested number of
                // digits and breaks on the next character.
                if (count > places + 1)
                    break;

                res = res + c;

            }
            decimal val = Convert.ToDecimal(res);
            res = val.ToString("0.00");
            res = res.PadLeft(9);
            return res;
        }

        /// <summary>
        /// Yields each character of s, upper-casing the first one and every one after a space and
        /// lower-casing the rest, so "LOAD value" yields "Load Value". It runs lazily as an
        /// iterator, and an empty string yields nothing.
        /// </summary>
        private IEnumerable<char> CharsToTitleCase(string s)
        {
            bool newWord = true;
            foreach (char c in s)
            {
                if (newWord)
                {
                    yield return Char.ToUpper(c);
                    newWord = false;
                }
                else yield return Char.ToLower(c);
                if (c == ' ') newWord = true;
            }
        }

    }
}
