// Stand-in for the outside library LFS_External, which no package registry serves: the parts of
// an OutGauge packet that the odometer reads.
namespace LFS_External.Packets {
    /// <summary>
    /// One OutGauge packet from the simulator.
    /// </summary>
    public class OutGaugePack {
        /// <summary>
        /// Car code, such as "XFG".
        /// </summary>
        public string Car;
        /// <summary>
        /// Speed in metres per second.
        /// </summary>
        public float Speed;
    }
}
