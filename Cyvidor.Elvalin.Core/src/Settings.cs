/*
 * Game settings stored as XML through XmlSerializer, which uses the public fields and the implicit
 * parameterless constructor. Load returns the defaults (800x600, windowed, vertical sync, 60 Hz)
 * when the file is missing and otherwise deserializes it, so a malformed file throws. Fields
 * absent from the file keep their initializer values, because the serializer builds the object
 * first.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Параметры игры, хранятся в XML-файле
    /// </summary>
    public class Settings
    {
        public int Width = 800;
        public int Height = 600;
        public bool IsFullScreen = false;
        public bool SynchronizeWithVerticalRetrace = true;
        public int RefreshRate = 60;

        /// <summary>
        /// Загрузить параметры; если файла нет - параметры по умолчанию
        /// </summary>
        public static Settings Load(String fileName)
        {
            if (!File.Exists(fileName))
            {
                return new Settings();
            }
            using (FileStream stream = File.OpenRead(fileName))
            {
                return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Сохранить параметры
        /// </summary>
        public void Save(String fileName)
        {
            // File.Create overwrites an existing file.
            using (FileStream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
    }
}
