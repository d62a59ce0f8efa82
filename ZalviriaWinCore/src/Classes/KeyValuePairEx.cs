namespace Zalviria.Win.Core.Classes
{
    /// <summary>
    /// A key and a value; unlike KeyValuePair it is a class with settable members.
    /// </summary>
    public class KeyValuePairEx<TKey, TValue>
    {
        public KeyValuePairEx()
        {
        }

        public KeyValuePairEx(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}
