/*
 * Loads a text file at the given path into one string.
 */
using Newtonsoft.Json;
using System.IO;

namespace JSON_PRINT
{
    public class func
    {
        public string readdata(string str)
        {
            string _jsondata = "";

            StreamReader SD = new StreamReader(str);

            // Runs once before Peek: an empty file yields just CRLF.
            do
            {
                _jsondata = _jsondata + SD.ReadLine() + "\r\n";
            } while (SD.Peek() != -1);
            SD.Close();
            return _jsondata;
        }
    }
}
