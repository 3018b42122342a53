using System.Linq;
using Xunit;

namespace JSON_PRINT.Tests
{
    /// <summary>The rules that the bill receipt's item rows and amounts rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void Trunc_cuts_to_two_places_without_rounding_and_pads_to_nine()
        {
            var print = new Print();
            Assert.Equal("   125.45", print.trunc("125.456", 2));
            Assert.Equal("     7.00", print.trunc("7", 2));
        }

        [Fact]
        public void Itemsparser_collects_each_items_name_qty_and_subTotal_in_order()
        {
            var ip = new Itemsparser();
            ip.parseitems(ReceiptJobTests.Bill);

            Assert.Equal(new[] { "Masala Tea", "Cheese Chilli Grilled Sandwich Large" }, ip.arrname.Take(ip.indname));
            Assert.Equal(new[] { "2", "1" }, ip.arrqty.Take(ip.indqty));
            Assert.Equal(new[] { "40.5", "125.456" }, ip.arrprice.Take(ip.indprice));
            Assert.Equal(3, ip.min(4, 3, 5));
            Assert.Equal(1, ip.min(2, 3, 1));

            // A comma inside a name, and a last key with no comma after it in the text.
            ip = new Itemsparser();
            ip.parseitems(@"{""z18"": [{""name"": ""Tea, large"", ""qty"": ""1"", ""subTotal"": ""20""}]}");
            Assert.Equal("Tea, large", ip.arrname[0]);
            Assert.Equal("20", ip.arrprice[0]);
        }
    }
}
