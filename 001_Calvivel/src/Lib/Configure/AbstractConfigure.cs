using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Calvivel.Lib.Configure
{
    /// <summary>
    /// XML設定ファイル基底クラス
    /// 読込に失敗した場合は既定値で生成し、保存します。
    /// </summary>
    public abstract class AbstractConfigure
    {
        /// <summary>
        /// 既定値を設定します
        /// </summary>
        public abstract void SetDefault();

        /// <summary>
        /// 設定ファイルのパスを取得・設定します
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// FilePath starts empty and must be set before SaveXMLConfigure. An empty path makes
        /// FileStream throw, and that error is only written to the console.
        /// </summary>
        public AbstractConfigure()
        {
            FilePath = "";
        }

        /// <summary>
        /// 設定をXMLファイルへ保存します
        /// </summary>
        public void SaveXMLConfigure()
        {
            // The serializer is built from the runtime type so that properties of the derived
            // class, including FilePath, are written.
            XmlSerializer serializer = new XmlSerializer(GetType());
            try
            {
                // FileMode.Create truncates an existing file before writing.
                using (FileStream fs = new FileStream(FilePath, FileMode.Create))
                {
                    serializer.Serialize(fs, this);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// XMLファイルから設定を読み込みます
        /// </summary>
        public static T LoadXMLConfigure<T>(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T result = default(T);
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open))
                {
                    // DTDs are rejected and no resolver is set, so the file cannot pull in
                    // external entities.
                    XmlReaderSettings settings = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Prohibit,
                        XmlResolver = null
                    };
                    using (XmlReader reader = XmlReader.Create(fs, settings))
                    {
                        result = (T)serializer.Deserialize(reader);
                    }
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                try
                {
                    // Any load failure, such as a missing file or bad XML, ends here. T needs a
                    // public parameterless constructor, a public FilePath property and public
                    // SetDefault and SaveXMLConfigure methods, which are looked up by name. The
                    // defaults are saved to filePath unless SetDefault sets another path.
                    result = (T)Activator.CreateInstance(typeof(T));
                    typeof(T).GetProperty("FilePath").SetValue(result, filePath, null);
                    typeof(T).GetMethod("SetDefault").Invoke(result, null);
                    typeof(T).GetMethod("SaveXMLConfigure").Invoke(result, null);
                }
                catch (Exception ex2)
                {
                    Console.WriteLine(ex2.Message);
                }
            }

            // This is default(T), which is null for classes, when both loading and the fallback
            // fail.
            return result;
        }
    }
}
