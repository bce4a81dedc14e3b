/*
 * Serializable data shapes for a vector store: entries with an id and float values, optionally
 * carrying integer type metadata, upsert batches of such entries, a query request, and its
 * response with scored matches.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VectorEntry
{
    public string id;
    public List<float> values;
}

[System.Serializable]
public class VectorEntryWithType
{
    public string id;
    public metadataType metadata;
    public List<float> values;
}

[System.Serializable]
public class metadataType
{
    public int type;
}

[System.Serializable]
public class UpsertData
{
    public VectorEntry[] vectors;
}

[System.Serializable]
public class UpsertDataWithType
{
    public VectorEntryWithType[] vectors;
}


[System.Serializable]
public class QueryData
{
    /// <summary>
    /// The @ prefix lets the C# keyword namespace serve as the field name.
    /// </summary>
    public string @namespace;
    public int topK;
    public bool includeValues;
    public bool includeMetadata;
    public List<float> vector;
}

[System.Serializable]
public class QueryResponse
{
    public string[] results;
    public MatchePinecone[] matches;
}

[System.Serializable]
public class MatchePinecone
{
    public int id;
    public float score;
    public List<float> values;
}
