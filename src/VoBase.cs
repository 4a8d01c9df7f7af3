using MyJson;

/// <summary>
/// Base of every record kept as JSON: configs, saves and their rows. A subclass writes itself to
/// nodes in Serialized and reads itself back in Unserialized(IJsonNode).
/// </summary>
public abstract class VoBase
{
    public abstract IJsonNode Serialized();

    public abstract void Unserialized(IJsonNode json);

    /// <summary>
    /// Parses the JSON text, then reads it as Unserialized(IJsonNode) does. Text written by
    /// Serialized().ToString() reads back to the same record.
    /// </summary>
    public void Unserialized(string json)
    {
        Unserialized(JsonParser.Parse(json));
    }

    /// <summary>
    /// The node written for a null field or list entry.
    /// </summary>
    public IJsonNode jsonNull()
    {
        return JsonNode_Null.Instance;
    }
}
