namespace SimpleJson2
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Represents the json serialization strategy
    /// </summary>
    [GeneratedCodeAttribute("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        /// <summary>
        /// serializes a non primitive object
        /// </summary>
        /// <param name="input">the object to serialize</param>
        /// <param name="output">the resulting serialized object</param>
        /// <returns>true if the object was serialized</returns>
        bool TrySerializeNonPrimitiveObject(object input, out object output);

        /// <summary>
        /// Deserializer an object
        /// </summary>
        /// <param name="value">the value to deserialize</param>
        /// <param name="type">The type to deserialize</param>
        /// <returns>the resulting object</returns>
        object DeserializeObject(object value, Type type);
    }
    
}
