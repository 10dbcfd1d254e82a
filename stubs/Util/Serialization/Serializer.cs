// Stand-in for the helper library's XML serializer (Infragistics.WebUI.Util.Serialization.
// Serializer): saves an object's persistable properties as a preset and reads them back, and
// loads posted control state into the control's objects and collections by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Xml;

namespace Infragistics.WebUI.Util.Serialization
{
	/// <summary>
	/// Maps objects to XML and back. An element stands for an object: its attributes are simple
	/// properties, a child element named after a property is that property, and a child element
	/// named after the item type of a collection of the object (or of one of its parts) becomes a
	/// new item of that collection.
	/// </summary>
	public static class Serializer
	{
		private const string PresetElement = "Preset";
		private const string ControlPrefix = "igtbl";
		private const string ControlNamespace = "urn:pelvalio:webui:control";
		private const int MaxDepth = 4;

		#region SavePreset

		/// <summary>
		/// Saves the object's preset to a file.
		/// </summary>
		public static void SavePreset(object target, string filePath, string name, string desc, Enum presetType)
		{
			using (StreamWriter writer = new StreamWriter(filePath, false, new UTF8Encoding(false)))
				SavePreset(target, writer, name, desc, presetType);
		}

		/// <summary>
		/// Saves the object's preset to a stream, which is left open.
		/// </summary>
		public static void SavePreset(object target, Stream stream, string name, string desc, Enum presetType)
		{
			StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
			SavePreset(target, writer, name, desc, presetType);
			writer.Flush();
		}

		/// <summary>
		/// Saves the object's preset to a text writer, which is left open.
		/// </summary>
		public static void SavePreset(object target, TextWriter textWriter, string name, string desc, Enum presetType)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.CloseOutput = false;
			using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
			{
				writer.WriteStartElement(PresetElement);
				writer.WriteAttributeString("Name", name ?? string.Empty);
				writer.WriteAttributeString("Description", desc ?? string.Empty);
				writer.WriteAttributeString("PresetType", presetType == null ? string.Empty : presetType.ToString());
				WriteObject(writer, target, target.GetType().Name, FilterNames(target), 0);
				writer.WriteEndElement();
			}
		}

		private static void WriteObject(XmlWriter writer, object obj, string elementName, ICollection<string> names, int depth)
		{
			writer.WriteStartElement(elementName);
			List<KeyValuePair<string, object>> parts = new List<KeyValuePair<string, object>>();
			foreach (PropertyDescriptor property in PersistedProperties(obj))
			{
				bool simple = IsSimple(property);
				if ((names != null && !names.Contains(property.Name)) || (simple && property.IsReadOnly)
					|| (!simple && (property.SerializationVisibility != DesignerSerializationVisibility.Content || depth >= MaxDepth)))
					continue;
				object value = SerializedValue(property, obj);
				if (value == null)
					continue;
				if (simple)
					writer.WriteAttributeString(property.Name, property.Converter.ConvertToInvariantString(value));
				else if (!(value is IEnumerable) && !(value is Control))
					parts.Add(new KeyValuePair<string, object>(property.Name, value));
			}
			foreach (KeyValuePair<string, object> part in parts)
				WriteObject(writer, part.Value, part.Key, names, depth + 1);
			writer.WriteEndElement();
		}

		private static object SerializedValue(PropertyDescriptor property, object obj)
		{
			// A property that cannot be read in the object's present state is left out.
			try
			{
				return property.ShouldSerializeValue(obj) ? property.GetValue(obj) : null;
			}
			catch (TargetInvocationException)
			{
				return null;
			}
		}

		private static ICollection<string> FilterNames(object target)
		{
			ISupportPresetSerialization masked = target as ISupportPresetSerialization;
			XmlDocument mask = masked != null ? masked.FilterDocument : null;
			if (mask == null)
				return null;
			HashSet<string> names = new HashSet<string>();
			foreach (XmlNode node in mask.SelectNodes("//* | //@name"))
				names.Add(node is XmlAttribute ? node.Value : node.LocalName);
			return names;
		}

		#endregion

		#region LoadPreset

		/// <summary>
		/// Loads a preset file into the object, first resetting its properties when asked.
		/// </summary>
		public static void LoadPreset(object target, string filePath, bool reset)
		{
			using (StreamReader reader = new StreamReader(filePath))
				LoadPreset(target, reader, reset);
		}

		/// <summary>
		/// Loads a preset from a stream into the object, first resetting its properties when asked.
		/// </summary>
		public static void LoadPreset(object target, Stream stream, bool reset)
		{
			LoadPreset(target, new StreamReader(stream), reset);
		}

		/// <summary>
		/// Loads a preset from a reader into the object, first resetting its properties when asked.
		/// </summary>
		public static void LoadPreset(object target, TextReader textReader, bool reset)
		{
			XmlDocument document = new XmlDocument();
			using (XmlReader reader = XmlReader.Create(textReader, ReaderSettings()))
				document.Load(reader);
			XmlElement element = document.DocumentElement;
			if (element.LocalName == PresetElement)
				element = element.SelectSingleNode("*") as XmlElement;
			if (reset)
				ResetObject(target, 0);
			if (element != null)
				Apply(target, element);
		}

		private static void ResetObject(object obj, int depth)
		{
			foreach (PropertyDescriptor property in PersistedProperties(obj))
			{
				try
				{
					if (IsSimple(property))
					{
						if (!property.IsReadOnly && property.CanResetValue(obj))
							property.ResetValue(obj);
					}
					else if (property.SerializationVisibility == DesignerSerializationVisibility.Content && depth < MaxDepth)
					{
						object value = property.GetValue(obj);
						if (value != null && !(value is IEnumerable) && !(value is Control))
							ResetObject(value, depth + 1);
					}
				}
				catch (TargetInvocationException)
				{
					// A property that cannot be reached in the object's present state keeps its value.
				}
			}
		}

		#endregion

		#region LoadFromXml

		/// <summary>
		/// Loads XML into the control: the root element stands for the control. The "igtbl" prefix
		/// is declared here, since the posted state uses it without a declaration.
		/// </summary>
		public static void LoadFromXml(object target, string xml, bool reset)
		{
			XmlNamespaceManager namespaces = new XmlNamespaceManager(new NameTable());
			namespaces.AddNamespace(ControlPrefix, ControlNamespace);
			XmlParserContext context = new XmlParserContext(namespaces.NameTable, namespaces, null, XmlSpace.None);
			XmlDocument document = new XmlDocument();
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), ReaderSettings(), context))
				document.Load(reader);
			if (reset)
				ResetObject(target, 0);
			Apply(target, document.DocumentElement);
		}

		#endregion

		#region Reading

		private static XmlReaderSettings ReaderSettings()
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			return settings;
		}

		private static void Apply(object target, XmlElement element)
		{
			foreach (XmlAttribute attribute in element.Attributes)
				if (attribute.Prefix != "xmlns" && attribute.Name != "xmlns")
					SetText(FindProperty(target, attribute.LocalName), target, attribute.Value);
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				PropertyDescriptor property = FindProperty(target, child.LocalName);
				if (property == null)
					AddItem(target, child);
				else if (IsText(property))
					SetText(property, target, child.HasAttribute("value") ? child.GetAttribute("value") : child.InnerText);
				else
				{
					object value = property.GetValue(target);
					if (value != null)
						Apply(value, child);
				}
			}
		}

		private static void SetText(PropertyDescriptor property, object target, string text)
		{
			if (property == null || property.IsReadOnly || !IsText(property))
				return;
			bool plain = property.PropertyType == typeof(string) || property.PropertyType == typeof(object);
			property.SetValue(target, plain ? text : property.Converter.ConvertFromInvariantString(text));
		}

		private static void AddItem(object target, XmlElement element)
		{
			CollectionPath path = FindCollectionPath(target.GetType(), element.LocalName);
			if (path == null)
				return;
			object collection = target;
			foreach (PropertyInfo property in path.Properties)
				if (collection != null)
					collection = property.GetValue(collection, null);
			if (collection == null)
				return;
			object item = Activator.CreateInstance(path.Add.GetParameters()[0].ParameterType, true);
			Apply(item, element);
			path.Add.Invoke(collection, new object[] { item });
		}

		/// <summary>
		/// The properties leading from an object to a collection, and the collection's Add method.
		/// </summary>
		private sealed class CollectionPath
		{
			internal PropertyInfo[] Properties;
			internal MethodInfo Add;
		}

		private static readonly Dictionary<Tuple<Type, string>, CollectionPath> collectionPaths = new Dictionary<Tuple<Type, string>, CollectionPath>();

		private static CollectionPath FindCollectionPath(Type type, string itemName)
		{
			Tuple<Type, string> key = Tuple.Create(type, itemName.ToLowerInvariant());
			CollectionPath path;
			lock (collectionPaths)
				if (collectionPaths.TryGetValue(key, out path))
					return path;
			path = SearchCollectionPath(type, itemName);
			lock (collectionPaths)
				collectionPaths[key] = path;
			return path;
		}

		/// <summary>
		/// Searches the type's properties, then its parts' properties, for a collection with an Add
		/// method taking the named item type. Only the types are searched; no getter is called.
		/// </summary>
		private static CollectionPath SearchCollectionPath(Type type, string itemName)
		{
			MethodInfo add;
			foreach (PropertyInfo property in ReadableProperties(type))
				if ((add = AddMethod(property.PropertyType, itemName)) != null)
					return new CollectionPath { Properties = new PropertyInfo[] { property }, Add = add };
			foreach (PropertyInfo property in ReadableProperties(type))
			{
				// Framework types are not searched for the object's collections.
				if (property.PropertyType.Assembly.GlobalAssemblyCache)
					continue;
				foreach (PropertyInfo inner in ReadableProperties(property.PropertyType))
					if ((add = AddMethod(inner.PropertyType, itemName)) != null)
						return new CollectionPath { Properties = new PropertyInfo[] { property, inner }, Add = add };
			}
			return null;
		}

		private static MethodInfo AddMethod(Type type, string itemName)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name == "Add" && parameters.Length == 1 && string.Equals(parameters[0].ParameterType.Name, itemName, StringComparison.OrdinalIgnoreCase))
					return method;
			}
			return null;
		}

		#endregion

		#region Properties

		private static IEnumerable<PropertyInfo> ReadableProperties(Type type)
		{
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				if (property.CanRead && property.GetIndexParameters().Length == 0)
					yield return property;
		}

		/// <summary>
		/// The properties a preset may hold: not hidden from serialization and, for a control, not
		/// the identity and plumbing properties every control has.
		/// </summary>
		private static IEnumerable<PropertyDescriptor> PersistedProperties(object obj)
		{
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
				if (property.SerializationVisibility != DesignerSerializationVisibility.Hidden && !IsControlProperty(obj, property))
					yield return property;
		}

		/// <summary>
		/// The property an attribute or element names; posted state may also set properties hidden
		/// from preset serialization.
		/// </summary>
		private static PropertyDescriptor FindProperty(object obj, string name)
		{
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
				if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase) && !IsControlProperty(obj, property))
					return property;
			return null;
		}

		private static bool IsControlProperty(object obj, PropertyDescriptor property)
		{
			return obj is Control && typeof(Control).GetProperty(property.Name) != null;
		}

		/// <summary>
		/// Whether the property can be set from text: a simple property, or an object one (which
		/// receives the text itself).
		/// </summary>
		private static bool IsText(PropertyDescriptor property)
		{
			return property.PropertyType == typeof(object) || IsSimple(property);
		}

		private static bool IsSimple(PropertyDescriptor property)
		{
			return property.PropertyType != typeof(object)
				&& property.Converter.CanConvertFrom(typeof(string)) && property.Converter.CanConvertTo(typeof(string));
		}

		#endregion
	}
}
