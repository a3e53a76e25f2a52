/*
 * Packs a timestamp into a Guid: the first eight bytes hold the DateTime ticks and the last eight
 * come from a fresh random Guid. ExtractDateTime reads those first eight bytes back, so the time
 * survives the round trip through the Guid.
 */
namespace CymeRel.Common {
    public class DateTimeGuid {
        public Guid Guid { get; init; }

        public DateTime DateTime {
            get { return ExtractDateTime(); }
        }

        public DateTimeGuid() : this(DateTime.Now) { }

        public DateTimeGuid(DateTime dateTime) {
            byte[] date = BitConverter.GetBytes(dateTime.Ticks);
            byte[] uuid = Guid.NewGuid().ToByteArray();

            byte[] both = new byte[16];
            Array.Copy(date, 0, both, 0, 8);
            Array.Copy(uuid, 0, both, 8, 8);

            this.Guid = new Guid(both);
        }

        public DateTimeGuid(Guid guid) {
            this.Guid = guid;
        }

        private DateTime ExtractDateTime() {
            return new DateTime(BitConverter.ToInt64(this.Guid.ToByteArray(), 0));
        }
    }
}
