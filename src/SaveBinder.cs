using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Lets a saved string name only the types that the game saves, so that an edited save makes no
/// other object.
/// </summary>
public class SaveBinder : SerializationBinder {

	static readonly Type[] savedTypes = { typeof(SaveInfo), typeof(ItemInfo), typeof(Dictionary<int,ItemInfo>), typeof(KeyValuePair<int,ItemInfo>), EqualityComparer<int>.Default.GetType() };

	public override Type BindToType(string assemblyName, string typeName)
	{
		Type type = Type.GetType(typeName + ", " + assemblyName);
		if(Array.IndexOf(savedTypes, type) < 0)
		{
			throw new SerializationException("Not a saved type: " + typeName);
		}
		return type;
	}
}
