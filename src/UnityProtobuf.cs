using System;
using System.IO;
using System.Reflection;
using AW.Protobuf;
using ProtoBuf.Meta;

/// <summary>
/// Reads protobuf data with protobuf-net. Model gives the level data classes their contract
/// without attributes: each public field, in declaration order, is field number 1, 2, ...
/// Zero values are written too, so every field reads back as written.
/// </summary>
public static class UnityProtobuf
{
    public static readonly RuntimeTypeModel Model = CreateModel();

    static RuntimeTypeModel CreateModel()
    {
        RuntimeTypeModel model = RuntimeTypeModel.Create();
        model.UseImplicitZeroDefaults = false;
        Type[] types = { typeof(AllLevelData), typeof(LevelData), typeof(WaveData), typeof(ItemData), typeof(SurvivorData), typeof(EnemyData) };
        foreach (Type type in types)
        {
            MetaType meta = model.Add(type, false);
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            for (int i = 0; i < fields.Length; i++)
            {
                meta.Add(i + 1, fields[i].Name);
            }
        }
        // EnemyData has only a constructor with an optional argument; every field is written.
        model[typeof(EnemyData)].UseConstructor = false;
        return model;
    }

    public static T deserializeProtoObj<T>(byte[] buffer)
    {
        using (MemoryStream stream = new MemoryStream(buffer))
        {
            return Model.Deserialize<T>(stream);
        }
    }
}
