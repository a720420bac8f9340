/*
 * Declares string serialize and deserialize delegates, plus an internal record holding a name, its
 * lowercase form and a getter.
 */
namespace fastJSON
{
    public delegate string Serialize(object data);
    public delegate object Deserialize(string data);
    internal struct Getters
    {
        public string Name;
        public string lcName;
        public Reflection.GenericGetter Getter;
    }
}
