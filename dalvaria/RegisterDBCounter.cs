namespace dalvaria
{
    /// <summary>
    /// Counter of Miss and Readings
    /// </summary>
    public class RegisterDBCounter
    {
        /// <summary>
        /// Writing General Register
        /// </summary>
        public uint Write;
        /// <summary>
        /// Reading General Register
        /// </summary>
        public uint Read;
        /// <summary>
        /// Write Register Miss Detection
        /// </summary>
        public uint WriteMiss;
        /// <summary>
        /// Read Register Miss Detection
        /// </summary>
        public uint ReadMiss;

        /// <summary>
        /// RegisterDBCounter
        /// </summary>
        public RegisterDBCounter()
        {
            // The miss counters start at zero because uint fields default to zero, so all four
            // counters begin at zero.
            Write = 0;
            Read = 0;
        }

        /// <summary>
        /// update the counter of read/writes events
        /// </summary>
        /// <param name="isWrite"></param>
        public void UpdateCounterReadWrite(bool isWrite)
        {
            // One call adds exactly one event, either a write or a read, never both.
            if (isWrite)
            {
                Write++;
                return;
            }
            Read++;
        }

        /// <summary>
        /// update the counter of miss,  didn't read all registers
        /// </summary>
        /// <param name="isWrite"></param>
        public void UpdateCounterMiss(bool isWrite)
        {
            // Counts a transfer that did not cover all registers. The normal read or write
            // counters are not touched here.
            if (isWrite)
            {
                WriteMiss++;
                return;
            }
            ReadMiss++;
        }
        /// <summary>
        /// reset count variables
        /// </summary>
        /// <param name="all">reset also Miss</param>
        public void ResetCounter(bool all)
        {
            // Read and write counts are always reset. Miss counts are reset only when asked, so
            // they can be kept across resets.
            Write = 0;
            Read = 0;
            if (all)
            {
                WriteMiss = 0;
                ReadMiss = 0;
            }
        }

        /// <summary>
        /// get formatted infos
        /// </summary>
        /// <param name="shortInfo"></param>
        /// <returns></returns>
        public string GetInfoString(bool shortInfo = true)
        {
            // The short form leaves out the miss counts, for example "r 12, w 3".
            if (shortInfo)
            {
                return $"r {Read}, w {Write}";
            }

            // Example: "Reads 12 (Miss 1), Writes 3 (Miss 0)".
            return $"Reads {Read} (Miss {ReadMiss}), Writes {Write} (Miss {WriteMiss})";
        }
    }
}
