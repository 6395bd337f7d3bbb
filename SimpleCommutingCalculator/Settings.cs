/*
 * A key/value row in the SQLite Settings table, keyed by ID. App.OnStart reads the row whose Key
 * is "Culture".
 */
using SQLite;

namespace SimpleCommutingCalculator
{
    class Settings
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public Settings() { }
        public Settings(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
