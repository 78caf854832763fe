/*
 * Exception that carries either a BSON document or a MongoDB command result for the catching code
 * to inspect.
 */
using System;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    internal sealed class MException : Exception
    {
        /// <summary>
        /// Each constructor sets one payload property, leaves the other null, and passes no message
        /// to the base Exception.
        /// </summary>
        public MException(BsonDocument d)
        {
            this.Document = d;
        }
        public MException(CommandResult r)
        {
            this.CmdResult = r;
        }
        public BsonDocument Document { get; set; }
        public CommandResult CmdResult {get; set;}
    }
}
