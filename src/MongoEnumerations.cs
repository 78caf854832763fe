using System;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using Renci.SshNet;

namespace RenmeTo
{
    /// <summary>
    /// Type of JSON element
    /// </summary>
    public enum MongoType
    {
        /// <summary>Not specified type - empty node</summary>
        Null = 0,              // Null
        /// <summary>
        /// Explicit numbers keep the values fixed if members are reordered, and Null at 0 is the
        /// default of an unset field.
        /// </summary>
        Boolean = 1,           // Bool
        Int32 = 2,
        Int64 = 3,
        Float64 = 4,           // Double
        String = 5,            // String
        Symbol = 6,            // Symbol
        Document = 7,          // Embedded document
        Array = 8,             // Array
        Date = 9,              // DateTime type
        RegEx = 10,            // Regular Expression
        Code = 11,             // Code, aka JavaScript
        Binary = 12,           // Binary Data
        Maximum = 13,          // Maximum value
        Minimum = 14,          // Minimum Value
        ObjectId = 15,         // ObjectID
        NotImplemented = 16
    }

    /// <summary>
    /// Represents the status of running operation
    /// </summary>
    public enum JobStatus
    {
        /// <summary>
        /// Members have implicit values, so their order defines the numbers in the comments, and
        /// New is the default.
        /// </summary>
        New,                  // 0
        Executing,            // 1
        ExecutionDone,        // 2
        UpdatingGui,          // 3
        Completed             // 4
    }


    /// <summary>
    /// Specifies SSH security
    /// </summary>
    public enum SshSecurity
    {
        /// <summary>Use password authentication</summary>
        Password,
        /// <summary>Use public key authentication</summary>
        PublicKey
    }

    /// <summary>
    /// Mode of selecting items
    /// </summary>
    public enum SelectMode
    {
        /// <summary>
        /// Explicit values keep Single as the default.
        /// </summary>
        Single = 0,
        Multiple = 1
    }

    /// <summary>
    /// Tree nodes
    /// </summary>
    public enum MongoTreeItem
    {
        /// <summary>
        /// Members have implicit values, so inserting one shifts the numbers of those after it.
        /// </summary>
        Server,                     // Server node
        Database,                   // Database node
        JavaScript,                 // Scripts node
        FolderCollections,          // Folder Collections node
        FolderJavaScript,           // Folder Javascript node
        FolderIndexes,               // Folder Indexes node
        FolderUsers,                // Folder user node
        FolderGridFS,
        Placeholder,                // For lazy loading
        Collection,                 // Collection node
        Index,                      // Index
        User,                       // user
        GridNS
    }
    /// <summary>
    /// Key, Value and Type index the cells of a document tree row (Total counts them); Key,
    /// ArrayItem and None are also the row's kind: a document key, an array element, neither.
    /// </summary>
    public enum TreeItem
    { 
        Key,
        Value,
        Type,
        Total,
        None,
        ArrayItem
    }
}
