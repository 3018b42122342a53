/*
 * Extracts item fields from JSON-like text by matching characters rather than using a JSON parser.
 * parseitems scans for the keys "name", "qty" and "subTotal", cuts each value up to its ending
 * comma, and passes it to _clean to strip the quotes. Each value goes into the next slot of one of
 * three parallel arrays.
 */
namespace JSON_PRINT
{
    class Itemsparser
    {
        /// <summary>
        /// Entry k of each array is the kth occurrence of its key, and each ind counter is the next
        /// free slot.
        /// </summary>
        public string[] arrname = new string[600];
        public string[] arrqty = new string[600];
        public string[] arrprice = new string[600];

        public int indname = 0, indqty = 0, indprice = 0;

        /// <summary>
        /// Keeps the text between the first and last double quote; for :"Tea" st is 2 and end is 4,
        /// giving Tea.
        /// </summary>
        public string _clean(string str)
        {
            int st = str.IndexOf('"') + 1, end = str.LastIndexOf('"') - 1;
            return str.Substring(st, end - st + 1);
        }

        public void parseitems(string ch)
        {
            for (int i = 0; i < ch.Length; i++)
            {
                if (ch[i] == '"' && ch[i + 1] == 'n' && ch[i + 2] == 'a' && ch[i + 3] == 'm' && ch[i + 4] == 'e' &&
                    ch[i + 5] == '"' && ch[i + 6] == ':')
                {
                    // The value runs from the colon to the next comma outside its quotes, or to the
                    // end of the text; names get a wider 1500-character search window than the
                    // other keys.
                    bool inquote = false;
                    for (int j = i + 6; j < i + 6 + 1500; j++)
                    {
                        if (j == ch.Length || (ch[j] == ',' && !inquote))
                        {
                            arrname[indname] = _clean(ch.Substring(i + 6, j - i - 6));
                            indname++;
                            break;
                        }
                        if (ch[j] == '"') inquote = !inquote;
                    }
                }
                else if (ch[i] == '"' && ch[i + 1] == 'q' && ch[i + 2] == 't' && ch[i + 3] == 'y' && ch[i + 4] == '"' &&
                         ch[i + 5] == ':')
                {
                    // With no quote tracking, a quantity ends at the first comma within 500
                    // characters; for "qty":"2", the substring is :"2" and the stored value is 2.
                    // If no comma or end of text falls in the window, nothing is stored and indqty
                    // stays the same.
                    for (int j = i + 5; j < i + 500 + 5; j++)
                    {
                        if (j == ch.Length || ch[j] == ',')
                        {
                            arrqty[indqty] = _clean(ch.Substring(i + 5, j - i - 5));
                            indqty++;
                            break;
                        }
                    }
                }
                else if (ch[i] == '"' && ch[i + 1] == 's' && ch[i + 2] == 'u' && ch[i + 3] == 'b' && ch[i + 4] == 'T' &&
                         ch[i + 5] == 'o' && ch[i + 6] == 't' && ch[i + 7] == 'a' && ch[i + 8] == 'l' && ch[i + 9] == '"' &&
                         ch[i + 10] == ':')
                {
                    for (int j = i + 10; j < i + 500 + 10; j++)
                    {
                        if (j == ch.Length || ch[j] == ',')
                        {
                            arrprice[indprice] = _clean(ch.Substring(i + 10, j - i - 10));
                            indprice++;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the smallest of the three values; when a equals b, b is taken, which has the
        /// same value.
        /// </summary>
        public int min(int a, int b, int c)
        {
            int mn = 0;
            if (a < b)
                mn = a;
            else
                mn = b;
            if (c < mn)
                mn = c;
            return mn;
        }
    }
}
