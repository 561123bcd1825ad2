/*
 * Reads raw bytes out of the native simulation memory: Read copies value.bytes bytes starting
 * value.offset bytes past the pointer fetched once when the component is created, and Print
 * formats them as hex.
 */
using System;
using System.Runtime.InteropServices;

namespace PMod.Simulation {
  internal class SimulationMemory : SingletonMonoBehaviour<SimulationMemory> {
    private IntPtr memory = SimulationNativeMethods.GetSimulationMemory();

    public byte[] Read(SimulationValue value) {
      var buffer = new byte[value.bytes];
      Marshal.Copy(memory + value.offset, buffer, 0, value.bytes);
      return buffer;
    }

    /// <summary>
    /// The value's bytes as hex, such as 0A-FF-00-01.
    /// </summary>
    public string Print(SimulationValue value) => BitConverter.ToString(Read(value));
  }
}
