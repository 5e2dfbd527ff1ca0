/*
 * Builds a SOAP 1.1 envelope as a string: a method element carrying the service namespace as its
 * default xmlns and holding one child element per added property. Callers construct it with a
 * namespace and method, add properties, then call ToSoapString, which can be called more than
 * once.
 */
namespace Velvero {
    using System.Text;
    using System.Collections.Generic;

    using UnityEngine;

    public class xSoapObject {

        private string Namespace;
        private string Method;
        private xStringTable Property;


        public xSoapObject(string Namespace, string Method) {
            this.Method = Method;
            this.Namespace = Namespace;
            this.Property = new xStringTable();
        }


        public void AddProperty(string Key, string Value) {
            this.Property.Add(Key, Value);
        }

        public string ToSoapString() {
            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema'>");
            sb.Append("<soap:Body>");
            // Namespace and Method are written unescaped, so they have to be valid XML names and
            // attribute text already.
            sb.Append("<").Append(this.Method).Append(" xmlns=\"").Append(this.Namespace).Append("\">");
            sb = this.PropertyToSoapString(sb);
            sb.Append("</").Append(this.Method).Append(">");
            sb.Append("</soap:Body>");
            sb.Append("</soap:Envelope>");

            return sb.ToString();
        }

        #region Util
        private StringBuilder PropertyToSoapString(StringBuilder sb) {
            if (Property != null) {
                foreach (KeyValuePair<string, string> pair in Property) {
                    // Null or empty values become self-closing tags, e.g. key "msg" with "" gives
                    // "<msg />"; other values are appended raw, so "<a/>" yields "<msg><a/></msg>"
                    // and any markup in a value becomes part of the document.
                    if (pair.Value == null || pair.Value.ToString().Length == 0) {
                        sb.Append("<").Append(pair.Key).Append(" />");
                    } else {
                        sb.Append("<").Append(pair.Key).Append(">");
                        sb.Append(pair.Value);
                        sb.Append("</").Append(pair.Key).Append(">");
                    }
                }
            }

            return sb;
        }
        #endregion
    }

}
