// Working replacement for the maker's shared library Pub_Class: the total-row classes that this
// module's own classes derive from; it calls no member of theirs.
namespace Pub_Class
{
    public class ClsGridSum
    {
    }

    public class ClsGridViewSum
    {
    }
}
