using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace JalvoTra.Framework.Serialization
{
	public class BinarySerializer : IBinarySerializer
	{
		#region Private Enum

		private enum DataType : byte
		{
			Null = 0,
			Boolean = 1,
			Byte = 2,
			SByte = 3,
			Char = 4,
			Decimal = 5,
			Double = 6,
			Single = 7,
			Int16 = 8,
			Int32 = 9,
			Int64 = 10,
			UInt16 = 11,
			UInt32 = 12,
			UInt64 = 13,
			String = 14,
			DateTime = 15,
			Guid = 16,
			List = 17,
			Custom = Byte.MaxValue
		}

		#endregion

		/// <summary>
		///     The types that a serialized dictionary may name for its custom values; no other type is created from the bytes
		/// </summary>
		public ICollection<Type> KnownTypes { get; } = new HashSet<Type>();

		/// <summary>
		///     Serialize passed value to bytes
		/// </summary>
		public byte[] SerializeObject(object value)
		{
			var type = DataType.Null;
			Type tType = null;
			if (value != null)
			{
				tType = value.GetType();
				type = GetDataType(tType);
			}

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				switch (type)
				{
				        case DataType.Null:
					        break;
				        case DataType.Boolean:
					        writer.Write((bool)value);
					        break;
				        case DataType.Byte:
					        writer.Write((byte)value);
					        break;
				        case DataType.SByte:
					        writer.Write((sbyte)value);
					        break;
				        case DataType.Char:
					        writer.Write((char)value);
					        break;
				        case DataType.Decimal:
					        writer.Write((decimal)value);
					        break;
				        case DataType.Double:
					        writer.Write((double)value);
					        break;
				        case DataType.Single:
					        writer.Write((float)value);
					        break;
				        case DataType.Int16:
					        writer.Write((short)value);
					        break;
				        case DataType.Int32:
					        writer.Write((int)value);
					        break;
				        case DataType.Int64:
					        writer.Write((long)value);
					        break;
				        case DataType.UInt16:
					        writer.Write((ushort)value);
					        break;
				        case DataType.UInt32:
					        writer.Write((uint)value);
					        break;
				        case DataType.UInt64:
					        writer.Write((ulong)value);
					        break;
				        case DataType.String:
					        writer.Write((string)value);
					        break;
				        case DataType.DateTime:
					        writer.Write(((DateTime)value).ToString("o"));
					        break;
				        case DataType.Guid:
					        writer.Write(value.ToString());
					        break;
				        case DataType.Custom:
				        {
					        var properties = tType.GetProperties();
					        var dictionary = new Dictionary<string, object>();
					        foreach (var property in properties)
						        if (property.GetIndexParameters().Length == 0)
							        dictionary.Add(property.Name, property.GetValue(value, null));

					        return this.SerializeDictionary(dictionary);
				        }
				        default:
					        throw new NotImplementedException("Cant serialize integer types");
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		///     Get type from bytes
		/// </summary>
		/// <returns>instance of T</returns>
		public T DeserializeObject<T>(byte[] bytes)
		{
			return (T)DeserializeObject(bytes, typeof(T));
		}

		public object DeserializeObject(byte[] bytes, Type type)
		{
			if (bytes.Length == 0) return null;

			DataType dataType = GetDataType(type);
			using (var stream = new MemoryStream(bytes))
			using (var reader = new BinaryReader(stream))
			{
				switch (dataType)
				{
				        case DataType.Boolean:
					        return reader.ReadBoolean();
				        case DataType.Byte:
					        return reader.ReadByte();
				        case DataType.SByte:
					        return reader.ReadSByte();
				        case DataType.Char:
					        return reader.ReadChar();
				        case DataType.Decimal:
					        return reader.ReadDecimal();
				        case DataType.Double:
					        return reader.ReadDouble();
				        case DataType.Single:
					        return reader.ReadSingle();
				        case DataType.Int16:
					        return reader.ReadInt16();
				        case DataType.Int32:
					        return reader.ReadInt32();
				        case DataType.Int64:
					        return reader.ReadInt64();
				        case DataType.UInt16:
					        return reader.ReadUInt16();
				        case DataType.UInt32:
					        return reader.ReadUInt32();
				        case DataType.UInt64:
					        return reader.ReadUInt64();
				        case DataType.String:
					        return reader.ReadString();
				        case DataType.DateTime:
					        return DateTime.Parse(reader.ReadString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				        case DataType.Guid:
					        return new Guid(reader.ReadString());
				        case DataType.Custom:
				        {
					        var instance = Activator.CreateInstance(type);
					        var dictionary = this.DeserializeDictionary(bytes);
					        foreach (var kvp in dictionary)
					        {
						        var prop = type.GetProperty(kvp.Key);
						        if (prop != null && prop.CanWrite)
							        prop.SetValue(instance, kvp.Value, null);
					        }

					        return instance;
				        }
				        default:
					        throw new InvalidOperationException("Failed to deserialize");
				}
			}
		}


		/// <summary>
		///     Serializes a dictionary to binary. The dictionary is keyed on a string and can contain any type which is serializable
		///     which in this case is anything the BinaryWriter supports
		/// </summary>
		/// <typeparam name="T">The value type of the dictionary which must be serializable</typeparam>
		/// <param name="dictionary">The dictionary keyed on a string and containing objects of type T</param>
		public byte[] SerializeDictionary<T>(IDictionary<string, T> dictionary)
		{
			if (dictionary == null) throw new ArgumentNullException("dictionary");

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				foreach (var kvp in dictionary)
				{
					writer.Write(kvp.Key);

					var bytes = this.SerializeObject(kvp.Value);

					writer.Write(bytes.Length);
					writer.Write(bytes, 0, bytes.Length);
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		///     Deserializes a dictionary from a flat binary format. Each value in the dictionary must follow its key and contain
		///     the length of bytes of the value following it
		///     <see cref="SerializeObject" />
		/// </summary>
		public IDictionary<string, T> DeserializeDictionary<T>(byte[] bytes)
		{
			var dictionary = new Dictionary<string, T>();

			using (var stream = new MemoryStream(bytes))
			using (var reader = new BinaryReader(stream))
			{
				while (stream.Position < stream.Length)
				{
					string key = reader.ReadString();
					int length = reader.ReadInt32();
					var objBytes = reader.ReadBytes(length);

					var value = this.DeserializeObject<T>(objBytes);

					dictionary.Add(key, value);
				}
			}

			return dictionary;
		}


		/// <summary>
		///     Serializes a dictionary to binary. The dictionary is keyed on a string and can contain any type which is serializable
		///     which in this case is anything the BinaryWriter supports by using an internal DataType list specifying the object
		///     store in the dictionary for each key
		/// </summary>
		public byte[] SerializeDictionary(IDictionary<string, object> dictionary)
		{
			if (dictionary == null) throw new ArgumentNullException("dictionary");

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				foreach (var kvp in dictionary)
				{
					var dataType = DataType.Null;
					string typeString = string.Empty;
					if (kvp.Value != null)
					{
						Type type = kvp.Value.GetType();
						typeString = type.AssemblyQualifiedName;
						dataType = GetDataType(type);
					}


					writer.Write(kvp.Key);
					writer.Write(Convert.ToByte(dataType));

					switch (dataType)
					{
						case DataType.Boolean:
							writer.Write((bool)kvp.Value);
							break;
						case DataType.Byte:
							writer.Write((byte)kvp.Value);
							break;
						case DataType.SByte:
							writer.Write((sbyte)kvp.Value);
							break;
						case DataType.Char:
							writer.Write((char)kvp.Value);
							break;
						case DataType.Decimal:
							writer.Write((decimal)kvp.Value);
							break;
						case DataType.Double:
							writer.Write((double)kvp.Value);
							break;
						case DataType.Single:
							writer.Write((float)kvp.Value);
							break;
						case DataType.Int16:
							writer.Write((short)kvp.Value);
							break;
						case DataType.Int32:
							writer.Write((int)kvp.Value);
							break;
						case DataType.Int64:
							writer.Write((long)kvp.Value);
							break;
						case DataType.UInt16:
							writer.Write((ushort)kvp.Value);
							break;
						case DataType.UInt32:
							writer.Write((uint)kvp.Value);
							break;
						case DataType.UInt64:
							writer.Write((ulong)kvp.Value);
							break;
						case DataType.String:
							writer.Write((string)kvp.Value);
							break;
						case DataType.DateTime:
							writer.Write(((System.DateTime)kvp.Value).ToString("o"));
							break;
						case DataType.Guid:
							writer.Write(kvp.Value.ToString());
							break;
						case DataType.List:
							break;
						case DataType.Custom:
							var value = this.SerializeObject(kvp.Value);
							writer.Write(typeString);
							writer.Write(value.Length);
							writer.Write(value, 0, value.Length);
							break;
					}
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		///     Deserializes a dictionary from a flat binary format. Each value in the dictionary must contain the DataType
		///     following the key and before the value as defined in the binary stream
		/// </summary>
		public IDictionary<string, object> DeserializeDictionary(byte[] bytes)
		{
			if (bytes == null) throw new ArgumentNullException("bytes");

			var dictionary = new Dictionary<string, object>();

			using (var stream = new MemoryStream(bytes))
			using (var reader = new BinaryReader(stream))
			{
				while (stream.Position < stream.Length)
				{
					string key = reader.ReadString();
					DataType dataType = (DataType)reader.ReadByte();
					switch (dataType)
					{
						case DataType.Boolean:
							dictionary.Add(key, reader.ReadBoolean());
							break;
						case DataType.Byte:
							dictionary.Add(key, reader.ReadByte());
							break;
						case DataType.SByte:
							dictionary.Add(key, reader.ReadSByte());
							break;
						case DataType.Char:
							dictionary.Add(key, reader.ReadChar());
							break;
						case DataType.Decimal:
							dictionary.Add(key, reader.ReadDecimal());
							break;
						case DataType.Double:
							dictionary.Add(key, reader.ReadDouble());
							break;
						case DataType.Single:
							dictionary.Add(key, reader.ReadSingle());
							break;
						case DataType.Int16:
							dictionary.Add(key, reader.ReadInt16());
							break;
						case DataType.Int32:
							dictionary.Add(key, reader.ReadInt32());
							break;
						case DataType.Int64:
							dictionary.Add(key, reader.ReadInt64());
							break;
						case DataType.UInt16:
							dictionary.Add(key, reader.ReadUInt16());
							break;
						case DataType.UInt32:
							dictionary.Add(key, reader.ReadUInt32());
							break;
						case DataType.UInt64:
							dictionary.Add(key, reader.ReadUInt64());
							break;
						case DataType.String:
							dictionary.Add(key, reader.ReadString());
							break;
						case DataType.DateTime:
							dictionary.Add(key, DateTime.Parse(reader.ReadString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
							break;
						case DataType.Null:
							dictionary.Add(key, null);
							break;
						case DataType.Guid:
							dictionary.Add(key, new Guid(reader.ReadString()));
							break;
						case DataType.List:
							break;
						case DataType.Custom:
							var className = reader.ReadString();
							var length = reader.ReadInt32();
							var valBytes = reader.ReadBytes(length);

							var type = Type.GetType(className);
							if (type == null || !KnownTypes.Contains(type))
								throw new InvalidOperationException("Failed to deserialize, not a known type: " + className);
							dictionary.Add(key, DeserializeObject(valBytes, type));
							break;
					}
				}
			}

			return dictionary;
		}
		

		/// <summary>
		///     Serializes a list to a flat binary format. Each item in the list written as the length if bytes used to serialize
		///     the object, the object itself
		///     <see cref="SerializeObject" />
		/// </summary>
		public byte[] SerializeList<T>(IList<T> list)
		{
			if (list == null) throw new ArgumentNullException("list");

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				foreach (T t in list)
				{
					var bytes = SerializeObject(t);
					writer.Write(bytes.Length);
					writer.Write(bytes, 0, bytes.Length);
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		///     Deserializes a list from a flat binary format. Each item in the list must contain the length of bytes of the item
		///     following it. This is achieved when serializing an object for each object to be added to the list
		///     <see cref="SerializeObject" />
		/// </summary>
		public IList<T> DeserializeList<T>(byte[] bytes)
		{
			var list = new List<T>();

			using (var stream = new MemoryStream(bytes))
			using (var reader = new BinaryReader(stream))
			{
				while (stream.Position < stream.Length)
				{
					int length = reader.ReadInt32();
					var newBytes = reader.ReadBytes(length);

					list.Add(this.DeserializeObject<T>(newBytes));
				}
			}

			return list;
		}

		/// <summary>
		///     Serializes a collection to a flat binary format. Each item in the collection written as the length if bytes used to
		///     serialize
		///     the object, the object itself
		///     <see cref="SerializeObject" />
		/// </summary>
		public byte[] SerializeCollection<T>(ICollection<T> collection)
		{
			if (collection == null) throw new ArgumentNullException("collection");

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				foreach (T t in collection)
				{
					var bytes = this.SerializeObject(t);
					writer.Write(bytes.Length);
					writer.Write(bytes, 0, bytes.Length);
				}

				return stream.ToArray();
			}
		}


		/// <summary>
		///     Deserializes a collection from a flat binary format. Each item in the collection must contain the length of bytes
		///     of the item
		///     following it. This is achieved when serializing an object for each object to be added to the collection
		///     <see cref="SerializeObject" />
		/// </summary>
		public ICollection<T> DeserializeCollection<T>(byte[] bytes)
		{
			var collection = new List<T>();

			using (var stream = new MemoryStream(bytes))
			using (var reader = new BinaryReader(stream))
			{
				while (stream.Position < stream.Length)
				{
					int length = reader.ReadInt32();
					var newBytes = reader.ReadBytes(length);

					collection.Add(this.DeserializeObject<T>(newBytes));
				}
			}

			return collection;
		}

		private DataType GetDataType(Type type)
		{
			string typename = type.Name;

			if (type.Module.Name == "mscorlib.dll")
			{
				var names = Enum.GetNames(typeof(DataType));
				foreach (var name in names)
				{
					if (name == typename)
						return (DataType)Enum.Parse(typeof(DataType), typename);
				}

				throw new NotImplementedException("DataType not implemented");
			}

			return DataType.Custom;
		}
	}
}
