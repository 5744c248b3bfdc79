/*
 * Turns a SaveState into bytes and back with BinaryFormatter. Reading goes through
 * SaveStateBinder, so only the save's own types can come out. Errors are not caught here and reach
 * the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class SaveUtilities : MonoBehaviour
{
    public static byte[] SerializeState(SaveState saveState)
    {
        var stream = new MemoryStream();
        var formatter = new BinaryFormatter();
        formatter.Serialize(stream, saveState);
        stream.Flush();
        stream.Position = 0;
        var buffer = stream.GetBuffer();
        stream.Close();
        return buffer;
    }
 
    //reconstructs SaveState object from bytes
    public static SaveState DeserializeState(byte[] data)
    {
        var stream = new MemoryStream(data);
        stream.Flush();
        stream.Position = 0;
        var formatter = new BinaryFormatter();
        formatter.Binder = new SaveStateBinder();
        // An object of another type here throws InvalidCastException and is not returned as null.
        var saveState = (SaveState)formatter.Deserialize(stream);
        stream.Close();
        return saveState;
    }
}

//only lets the save data types through when reading save bytes
public sealed class SaveStateBinder : SerializationBinder
{
    /// <summary>
    /// Matches on the type name alone and ignores the assembly name. Any name outside these five
    /// throws, which stops the whole deserialisation.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if(typeName == typeof(SaveState).FullName) return typeof(SaveState);
        if(typeName == typeof(int[]).FullName) return typeof(int[]);
        if(typeName == typeof(bool[]).FullName) return typeof(bool[]);
        if(typeName == typeof(int).FullName) return typeof(int);
        if(typeName == typeof(bool).FullName) return typeof(bool);
        
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}
