/*
 * Holds a connection's name, URL, username and password, and is serializable. Two connections are
 * equal only when all four strings match exactly, and null is never equal.
 */
using Renraro.Win;
using System;
using System.Windows.Forms;

namespace Renraro.AddIn.Office.SearchPanel {
    [Serializable]
    public class WebServiceConnection : IEquatable<WebServiceConnection> {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Equals(WebServiceConnection other) {
            if (other == null) {
                return false;
            }
            return other.Name == Name && other.Url == Url && other.Username == Username && other.Password == Password;
        }
    }
}
