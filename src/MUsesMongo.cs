using System;
using System.Linq;
using MongoDB.Driver;

namespace RenmeTo
{
    // Base of the helpers that work on one open server.
    public abstract class MUsesMongo
    {
        protected MongoServer _mongo10;

        protected MUsesMongo(MongoServer mongo10)
        {
            _mongo10 = mongo10;
        }

        protected void ThrowOnError(CommandResult r)
        {
            if (r != null && !r.Ok)
                throw new MException(r);
        }

        // A new name must be given, free among its peers and hold no '$' or NUL.
        public virtual bool IsValidNew(string name, string[] peers, out string error)
        {
            error = null;
            if (string.IsNullOrEmpty(name))
                error = "name not specified";
            else if (peers != null && peers.Contains(name))
                error = "name already exists";
            else if (name.IndexOfAny(new[] { '$', '\0' }) >= 0)
                error = "name contains invalid characters";
            return error == null;
        }
    }
}
