/*
 * Describes one named field of a key-data tag by its size in bits and in bytes and its starting
 * byte index; all four values are fixed at construction.
 */
namespace KPUApp.Models
{
    class TagItemKeyData
    {
        public string Name { get; }
        
        public int NumberBits { get; }
        public int NumberBytes { get; }

        private readonly int indexByte;
        public int IndexByte
        {
            get { return indexByte;}
        }

        public TagItemKeyData(string name, int numberBits, int numberBytes, int indexByte)
        {
            Name = name;
            NumberBits = numberBits;
            NumberBytes = numberBytes;
            this.indexByte = indexByte;
        }
    }
}
