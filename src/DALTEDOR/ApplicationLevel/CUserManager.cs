/*
 * Keeps a user list in an XML file whose root element is Users, with one child element per user.
 * The constructor creates the file when it is missing and loads it into _xDocument, which
 * CreateNewUser and LogIn both query. CreateNewUser appends a user and saves the whole document
 * straight back to the same path. Passwords are stored as the hex MD5 text from GetHashString, and
 * LogIn compares against that text. Problems are reported through Msg.Warning and a false return.
 */
using SharedResources.Message;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace DALTEDOR.ApplicationLevel
{
    public class CUserManager
    {
        private readonly string _userInfoPath;
        private XDocument _xDocument;
        
        #region Class constructions
        public CUserManager(string userInfoPath)
        {
            _userInfoPath = userInfoPath;
            if (!File.Exists(userInfoPath))
            {
                CreateUsersLibrary();
            }

            // Replaces any in-memory document that CreateUsersLibrary built with what is actually
            // on disk.
            _xDocument = GetUsersLibrary();
        }

        #endregion

        #region Class Methods

        private XDocument GetUsersLibrary()
        {
	        return XDocument.Load(_userInfoPath);
        }

        private void CreateUsersLibrary()
        {
            try
            {
                _xDocument = new XDocument(
                    new XElement("Users")
                );
                _xDocument.Save(_userInfoPath);
            }
            catch (Exception)
            {
                Msg.Warning(SharedResources.Properties.Resources.FaildToCreateUsersLibrary, true);
            }
        }

        #endregion

        #region Class Properties

        public string UserInfoPath => _userInfoPath;

        #endregion

        #region Public methods

        public bool CreateNewUser(string userName, string pass)
        {
            if (!IsXmlCorrect()) return false;
            
            if (_xDocument == null) return false;

            if (_xDocument.Root == null) return false;

            // The name match is exact and case-sensitive; elements without a Name attribute yield
            // null through ?. and are skipped.
            if (_xDocument.Root.Elements().FirstOrDefault(element => element.Attribute("Name")?.Value == userName) != null)
            {
                Msg.Warning(SharedResources.Properties.Resources.UserWithSameNameExist, true);
                return false;
            }

            int newUserId = 0;

            // The new id comes from the last child element only: "User7" becomes 7 and the new
            // element is named User8; with no children the first user is User1.
            if (_xDocument.Root.Elements().Count() != 0)
            {
                string lastUserName = Convert.ToString(_xDocument.Root.Elements().Last().Name);

                // cut off "User" from name and convert to int
                newUserId = Convert.ToInt32(lastUserName.Replace("User", ""));
            }

            string newUserName = $"User{newUserId + 1}";

            // Every user starts enabled, and the document is saved right after the add so the file
            // matches memory.
            _xDocument.Root.Add(
                    new XElement(newUserName,
                        new XAttribute("Enabled", "True"),
                        new XAttribute("Name", userName),
                        new XAttribute("Password", GetHashString(pass))));
            _xDocument.Save(_userInfoPath);
            return true;
        }

        public bool LogIn(string userName, string pass)
        {
            if (!IsXmlCorrect()) return false;

            if (_xDocument == null) return false;

            if (_xDocument.Root == null) return false;

            // Only the name and the password hash are compared; the Enabled attribute is not
            // consulted here.
            XElement user = _xDocument.Root.Elements().FirstOrDefault(element => element.Attribute("Name").Value == userName);

            if (user == null)
            {
                Msg.Warning($"User {userName} wasn't found.", true);
                return false;
            }

            if (user.Attribute("Password").Value != GetHashString(pass))
            {
                Msg.Warning("Invalid password!", true);
                return false;
            }

            return true;
        }

        private bool IsXmlCorrect()
        {
            if (_xDocument == null)
            {
                Msg.Warning("Failed to open users library!", true);
	            return false;
            }

            if (_xDocument.Root == null)
            {
                Msg.Warning("Failed to read users library!", true);
                return false;
            }

            return true;
        }

        public static string GetHashString(string password)
        {
            // Encoding.Unicode yields UTF-16 little-endian bytes, two per character, so hashing
            // the same password with another encoding gives different text that will not match
            // stored users.
            byte[] passBytes = Encoding.Unicode.GetBytes(password);
            var md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            byte[] hash = md5CryptoServiceProvider.ComputeHash(passBytes);
            var hashString = new StringBuilder();
            
            // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a 32-character
            // string; a byte of 10 is written as "0a".
            foreach (byte x in hash)
            {
                hashString.Append(string.Format("{0:x2}", x));
            }

            return hashString.ToString();
        }

        #endregion

    }
}
