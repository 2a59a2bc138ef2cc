using System.Globalization;
using System.Xml;

namespace Lorvolin.Bus.AdminConsole.AcDocument
{
    /// <summary>
    /// A setup file in XML. Paths such as "ExecutiveParallelCount/UpdateFirmware" are read from
    /// the document element.
    /// </summary>
    public class XmlDoc
    {
        #region Field
        private XmlDocument m_Doc;
        private string m_strFileName;
        #endregion

        #region Method
        /// <summary>
        /// Reads the file; false when it is missing or not XML.
        /// </summary>
        public bool Load(string fileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                m_Doc = doc;
                m_strFileName = fileName;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public bool GetText(string path, ref string text)
        {
            XmlNode node = (null == m_Doc) ? null : m_Doc.DocumentElement.SelectSingleNode(path);
            if (null == node)
            {
                return false;
            }
            text = node.InnerText.Trim();
            return true;
        }

        public bool GetValue(string path, ref int value)
        {
            string text = null;
            return GetText(path, ref text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Sets the text of a path, making its elements where missing, and saves the file.
        /// </summary>
        public bool SetText(string path, string text)
        {
            if (null == m_Doc)
            {
                return false;
            }
            XmlNode node = m_Doc.DocumentElement;
            foreach (string name in path.Split('/'))
            {
                XmlNode child = node.SelectSingleNode(name);
                if (null == child)
                {
                    child = node.AppendChild(m_Doc.CreateElement(name));
                }
                node = child;
            }
            node.InnerText = text;
            try
            {
                m_Doc.Save(m_strFileName);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
