using System.Collections.Generic;

namespace JalvoTra.Framework.Serialization
{
	public interface IBinarySerializer
	{
		/// <summary>
		///     Serialize passed value to bytes
		/// </summary>
		byte[] SerializeObject(object value);

		/// <summary>
		///     Get type from bytes
		/// </summary>
		/// <returns>instance of T</returns>
		T DeserializeObject<T>(byte[] bytes);


		/// <summary>
		///     Serializes a dictionary to binary. The dictionary is keyed on a string and can contain any type which is serializable
		///     which in this case is anything the BinaryWriter supports by using an internal DataType list specifying the object
		///     store in the dictionary for each key
		/// </summary>
		byte[] SerializeDictionary(IDictionary<string, object> dictionary);

		/// <summary>
		///     Deserializes a dictionary from a flat binary format. Each value in the dictionary must contain the DataType
		///     following the key and before the value as defined in the binary stream
		/// </summary>
		IDictionary<string, object> DeserializeDictionary(byte[] bytes);


		/// <summary>
		///     Serializes a list to a flat binary format. Each item in the list written as the length if bytes used to serialize
		///     the object, the object itself
		///     <see cref="SerializeObject" />
		/// </summary>
		byte[] SerializeList<T>(IList<T> list);

		/// <summary>
		///     Deserializes a list from a flat binary format. Each item in the list must contain the length of bytes of the item
		///     following it. This is achieved when serializing an object for each object to be added to the list
		///     <see cref="SerializeObject" />
		/// </summary>
		IList<T> DeserializeList<T>(byte[] bytes);


		/// <summary>
		///     Serializes a collection to a flat binary format. Each item in the collection written as the length if bytes used to
		///     serialize
		///     the object, the object itself
		///     <see cref="SerializeObject" />
		/// </summary>
		byte[] SerializeCollection<T>(ICollection<T> collection);

		/// <summary>
		///     Deserializes a collection from a flat binary format. Each item in the collection must contain the length of bytes
		///     of the item
		///     following it. This is achieved when serializing an object for each object to be added to the collection
		///     <see cref="SerializeObject" />
		/// </summary>
		ICollection<T> DeserializeCollection<T>(byte[] bytes);


		/// <summary>
		///     Serializes a dictionary to binary. The dictionary is keyed on a string and can contain any type which is serializable
		///     which in this case is anything the BinaryWriter supports
		/// </summary>
		/// <typeparam name="T">The value type of the dictionary which must be serializable</typeparam>
		/// <param name="dictionary">The dictionary keyed on a string and containing objects of type T</param>
		byte[] SerializeDictionary<T>(IDictionary<string, T> dictionary);

		/// <summary>
		///     Deserializes a dictionary from a flat binary format. Each value in the dictionary must follow its key and contain
		///     the length of bytes of the value following it
		///     <see cref="SerializeObject" />
		/// </summary>
		IDictionary<string, T> DeserializeDictionary<T>(byte[] bytes);
	}
}
