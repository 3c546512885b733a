// Replacement for the Apache Thrift runtime (stubs/Thrift): the set type of generated Thrift code.
using System.Collections.Generic;

namespace Thrift.Collections
{
    public class THashSet<T> : HashSet<T>
    {
    }
}
