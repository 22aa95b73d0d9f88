using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace HotKeysLib
{
	/// <summary>
	/// Saves an object as XML and reads it back. Each public read and write property becomes an
	/// element; the root and every nested object carry their type, so the saved type comes back.
	/// Reading is lax: the object is built with its own constructor and only the members found in
	/// the file are set, so a missing or unreadable member keeps its default.
	/// </summary>
	public class LaxSerialization
	{
		private LaxSerialization() {}

		/// <summary>
		/// Saves the object to the file.
		/// </summary>
		public static void LaxSerialize(object o, string filename)
		{
			LaxSerialize(o, filename, false);
		}

		/// <summary>
		/// Saves the object to the file; a hidden file is left out of the builder's folder tree.
		/// </summary>
		public static void LaxSerialize(object o, string filename, bool hidden)
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(writeValue(document, "Object", o, null));

			string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
			if(!Directory.Exists(folder))
				Directory.CreateDirectory(folder);
			// A hidden file can't be overwritten, so its attributes are cleared first.
			if(File.Exists(filename))
				File.SetAttributes(filename, FileAttributes.Normal);

			document.Save(filename);

			if(hidden)
				File.SetAttributes(filename, File.GetAttributes(filename) | FileAttributes.Hidden);
		}

		/// <summary>
		/// Reads an object from the file; a missing or unreadable file gives null.
		/// </summary>
		public static object LaxDeserialize(string filename)
		{
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(filename);
				return readValue(document.DocumentElement, typeof(object));
			}
			catch(Exception)
			{
				return null;
			}
		}

		#region Writing
		private static XmlElement writeValue(XmlDocument document, string name, object value, Type declaredType)
		{
			XmlElement element = document.CreateElement(name);
			Type type = value.GetType();
			if(type != declaredType)
				element.SetAttribute("type", typeName(type));

			if(value is Image)
			{
				MemoryStream stream = new MemoryStream();
				((Image)value).Save(stream, ImageFormat.Png);
				element.InnerText = Convert.ToBase64String(stream.ToArray());
			}
			else if(isSimple(type))
			{
				string text = toText(value);
				if(text != "")
					element.InnerText = text;
			}
			else if(value is IList)
			{
				foreach(object item in (IList)value)
				{
					if(item != null)
						element.AppendChild(writeValue(document, "Item", item, null));
				}
			}
			else
			{
				foreach(PropertyInfo property in serializedProperties(type))
				{
					object propertyValue = property.GetValue(value, null);
					if(propertyValue != null)
						element.AppendChild(writeValue(document, property.Name, propertyValue, property.PropertyType));
				}
			}
			return element;
		}

		private static string toText(object value)
		{
			if(value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if(value is AssemblyName)
				return ((AssemblyName)value).FullName;
			if(value is double || value is float)
				return ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
		}

		private static string typeName(Type type)
		{
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}
		#endregion

		#region Reading
		private static object readValue(XmlElement element, Type declaredType)
		{
			Type type = declaredType;
			if(element.HasAttribute("type"))
				type = findType(element.GetAttribute("type"));

			if(typeof(Image).IsAssignableFrom(type))
			{
				// The bitmap is copied so that it does not keep the stream it was read from.
				using(Image image = Image.FromStream(new MemoryStream(Convert.FromBase64String(element.InnerText))))
					return new Bitmap(image);
			}
			if(isSimple(type))
				return fromText(element.InnerText, type);

			if(type.IsArray)
			{
				ArrayList items = readItems(element);
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				items.CopyTo(array);
				return array;
			}

			object o = Activator.CreateInstance(type, true);
			if(o is IList)
			{
				foreach(object item in readItems(element))
					((IList)o).Add(item);
				return o;
			}

			foreach(XmlNode child in element.ChildNodes)
			{
				PropertyInfo property = type.GetProperty(child.Name, BindingFlags.Public | BindingFlags.Instance);
				if(child is XmlElement && property != null && property.CanWrite)
				{
					try
					{
						property.SetValue(o, readValue((XmlElement)child, property.PropertyType), null);
					}
					catch(Exception)
					{
						// A member that can't be read back keeps its default.
					}
				}
			}
			return o;
		}

		private static ArrayList readItems(XmlElement element)
		{
			ArrayList items = new ArrayList();
			foreach(XmlNode child in element.ChildNodes)
			{
				if(child is XmlElement)
					items.Add(readValue((XmlElement)child, typeof(object)));
			}
			return items;
		}

		private static object fromText(string text, Type type)
		{
			if(type == typeof(DateTime))
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if(type == typeof(AssemblyName))
				return new AssemblyName(text);
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}

		/// <summary>
		/// Finds a type by its name and assembly among the loaded assemblies first, so types of a
		/// tool loaded from its bytes are found; the last loaded assembly of a name wins.
		/// </summary>
		private static Type findType(string name)
		{
			Type type;
			int comma = name.IndexOf(',');
			string fullName = name.Substring(0, comma).Trim();
			string assemblyName = name.Substring(comma + 1).Trim();
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for(int i = assemblies.Length - 1; i >= 0; i--)
			{
				if(assemblies[i].GetName().Name == assemblyName)
				{
					type = assemblies[i].GetType(fullName);
					if(type != null)
						return type;
				}
			}
			type = Type.GetType(name);
			if(type != null)
				return type;
			throw new TypeLoadException("Unknown type " + name);
		}
		#endregion

		/// <summary>
		/// A simple value is written as text: strings, numbers, enums, dates, assembly names and
		/// the types whose converter turns them into a string and back (Size, Point, Color...).
		/// </summary>
		private static bool isSimple(Type type)
		{
			if(type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(DateTime) || type == typeof(AssemblyName))
				return true;
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			return converter.GetType() != typeof(TypeConverter) && !(converter is CollectionConverter)
				&& converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string));
		}

		private static ArrayList serializedProperties(Type type)
		{
			ArrayList properties = new ArrayList();
			foreach(PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if(property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
					&& property.GetGetMethod() != null && property.GetSetMethod() != null)
					properties.Add(property);
			}
			return properties;
		}
	}
}
