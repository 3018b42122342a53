/*
 * Plain data types that only store values and have no other logic. Key gathers a record's header,
 * totals, payment flags, channel, store and staff details, and nests a Customer, a _time pair and
 * a Card. Itm carries rows as Zrow objects, Company holds its own text fields, and card_sale holds
 * one card transaction. Json.NET, by default, reads and writes public fields and properties by
 * name, so these member names act as the keys whenever these types pass through it.
 */
using System;
using Newtonsoft.Json;

namespace JSON_PRINT
{
    /// <summary>
    /// Has no access modifier, so it is internal to the assembly while the other types here are
    /// public. Every amount, quantity and flag is a string, so callers must parse values such as
    /// total_amount or is_cod before any arithmetic or test, and a value never set stays null.
    /// </summary>
    class Key
    {
        public string _id;
        public string _rev;
        public string total_qty;
        public string invoice_no;
        public string custom_msg;
        public string TIN;
        public string STN;
        public string sub_total;
        public string total_tax;
        public string discount;
        public string total_discount;
        public string total_amount;
        public string round_off;
        public string due_amount;
        public string paid_amount;
        public string payment_type;
        public string is_cod;
        public string is_prepaid;
        public string is_credit;
        public string bill_status;
        public string bill_status_id;
        public string booking_channel_id;
        public string booking_channel_name;
        public string delivery_channel_id;
        public string delivery_channel_name;
        public string order_no;
        public string reprint;
        public string cd_doc_type;
        public string store_id;
        public string store_name;
        public string staff_id;
        public string staff_name;
        public string location_id;
        public string location_name;
        public string is_updated;
        public string card_no;
        public string coupon_code;
        public string counter;
        public string shift;
        public string bill;
        /// <summary>
        /// Unlike the members above, these three are auto-properties, and they start null, so code
        /// reading customer.name or card.no must first check that the nested object exists.
        /// </summary>
        public Customer customer { get; set; }
        public _time time { get; set; }
        public Card card { get; set; }
        public string total_service_tax;
        public string total_vat_tax;
    }
    /// <summary>
    /// Wraps the row array only; z18 starts null and keeps no count or totals of its own, so any
    /// sum has to be built from the rows.
    /// </summary>
    public class Itm
    {
        public Zrow[] z18;

    }
    /// <summary>
    /// Nothing here links it to Key; its STN and TIN share names with Key's fields but hold
    /// separate values.
    /// </summary>
    public class Company
    {
        public string city;
        public string STN;
        public string TIN;
        public string address;
        public string name;
        public string phone;
        public string message;

    }
    public class Customer
    {
        public string name;
        public string type;
        public string city;
        public string locality;
        public string sub_locality;
        public string land_mark;
        public string phone_no;
        public string company_name;
        public string email;
        public string address;
        public string challan_no;
        public string building;
        public string floor;
        public string flat;

    }
    /// <summary>
    /// DateTime is a value type, so an unset created or updated reads as DateTime.MinValue rather
    /// than null, and cannot be told apart from a real value of that date.
    /// </summary>
    public class _time
    {
        public DateTime created;
        public DateTime updated;
    }
    /// <summary>
    /// Amounts such as redeem_amount and balance are strings, left unparsed like Key's totals.
    /// </summary>
    public class Card
    {
        public string no;
        public string type;
        public string company;
        public string redeem_amount;
        public string txn_no;
        public string balance;
        public string txn_type;
    }
    /// <summary>
    /// Each property just reads or writes its private backing field with no checks, so a row
    /// behaves like one built from public fields. All numeric values, including qty, price and the
    /// tax and discount amounts, are strings, and no property derives one from another.
    /// </summary>
    public class Zrow
    {
        private string _name;
        private string _category_id;
        private string _category_name;
        private string _id;
        private string _qty;
        private string _price;
        private string _tax;
        private string _priceBT;
        private string _discount;
        private string _discountAmount;
        private string _taxAbleAmount;
        private string _taxAmount;
        private string _totalAmount;
        private string _netAmount;
        public string name { get { return _name; } set { _name = value; } }
        public string category_id { get { return _category_id; } set { _category_id = value; } }
        public string category_name { get { return _category_name; } set { _category_name = value; } }
        public string id { get { return _id; } set { _id = value; } }
        public string qty { get { return _qty; } set { _qty = value; } }
        public string price { get { return _price; } set { _price = value; } }
        public string tax { get { return _tax; } set { _tax = value; } }
        public string priceBT { get { return _priceBT; } set { _priceBT = value; } }
        public string discount { get { return _discount; } set { _discount = value; } }
        public string discountAmount { get { return _discountAmount; } set { _discountAmount = value; } }
        public string taxAbleAmount { get { return _taxAbleAmount; } set { _taxAbleAmount = value; } }
        public string taxAmount { get { return _taxAmount; } set { _taxAmount = value; } }
        public string totalAmount { get { return _totalAmount; } set { _totalAmount = value; } }
        public string netAmount { get { return _netAmount; } set { _netAmount = value; } }
    }
    /// <summary>
    /// Same pattern as Zrow: every property forwards to a private field whose name ends in 4, with
    /// no validation.
    /// </summary>
    public class card_sale
    {
        private string _id4;
        private string _rev4;
        private string _cd_doc_type4;
        private string _card_no4;
        private string _card_type4;
        private string _txn_no4;
        private string _approval_code4;
        private string _amount4;
        private string _balance4;
        private string _txn_type4;
        private DateTime _time4;
        private string _status4;
        private string _store_id4;
        private string _store_name4;
        private string _staff_id4;
        private string _staff_name4;
        private string _bill4;
        public string _id
        {
            get
            { return _id4; }
            set
            { _id4 = value; }
        }
        public string _rev
        {
            get { return _rev4; }
            set
            { _rev4 = value; }
        }
        public string cd_doc_type
        {
            get { return _cd_doc_type4; }
            set
            { _cd_doc_type4 = value; }
        }
        public string card_no
        {
            get { return _card_no4; }
            set
            { _card_no4 = value; }
        }
        public string card_type
        {
            get { return _card_type4; }
            set
            { _card_type4 = value; }
        }
        public string txn_no
        {
            get { return _txn_no4; }
            set
            { _txn_no4 = value; }
        }
        public string approval_code
        {
            get { return _approval_code4; }
            set
            { _approval_code4 = value; }
        }
        /// <summary>
        /// amount and balance stay strings, so a caller comparing or summing them must parse first.
        /// </summary>
        public string amount
        {
            get { return _amount4; }
            set
            { _amount4 = value; }
        }
        public string balance
        {
            get { return _balance4; }
            set
            { _balance4 = value; }
        }
        public string txn_type
        {
            get { return _txn_type4; }
            set
            { _txn_type4 = value; }
        }
        /// <summary>
        /// The only non-string member; an unset time reads as DateTime.MinValue.
        /// </summary>
        public DateTime time
        {
            get { return _time4; }
            set
            { _time4 = value; }
        }
        public string status
        {
            get { return _status4; }
            set
            { _status4 = value; }
        }
        public string store_id
        {
            get { return _store_id4; }
            set
            { _store_id4 = value; }
        }
        public string store_name
        {
            get { return _store_name4; }
            set
            { _store_name4 = value; }
        }
        public string staff_id
        {
            get { return _staff_id4; }
            set
            { _staff_id4 = value; }
        }
        public string staff_name
        {
            get { return _staff_name4; }
            set
            { _staff_name4 = value; }
        }
        public string bill
        {
            get { return _bill4; }
            set
            { _bill4 = value; }
        }
    }

   
}
