using System;

namespace AdmPwd.PDS
{
  /// <summary>
  /// Represents a service DNS endpoint.
  /// </summary>
  public class SvcEndpoint : IComparable<SvcEndpoint>
  {
    /// <summary>
    /// Host name.
    /// </summary>
    public string Host;

    /// <summary>
    /// Port number.
    /// </summary>
    public ushort Port;

    /// <summary>
    /// Priority of the SRV record.
    /// </summary>
    public ushort Priority;

    /// <summary>
    /// Weight of the SRV record.
    /// </summary>
    public ushort Weight;

    /// <summary>
    /// Time to live for this record.
    /// </summary>
    public uint TTL;

    /// <summary>
    /// Compares the entity to another service entity with respect to the priority.
    /// </summary>
    /// <param name="other">Other service entity to compare with.</param>
    /// <returns>Returns -1 if this one's priority is less that <paramref name="other"/>'s one, 0 if they are equal or 1 otherwise.</returns>
    public int CompareTo(SvcEndpoint other)
    {
      // A null other sorts before this entry, as usual for CompareTo.
      if (other == null)
      {
        return 1;
      }
      // Ordering uses only Priority; weight, host and port never affect it, so equal priorities
      // compare as 0.
      return this.Priority.CompareTo(other.Priority);
    }

    public SvcEndpoint(string host, ushort port, ushort priority, ushort weight, uint ttl)
    {
      this.Host = host;
      this.Port = port;
      this.Priority = priority;
      this.Weight = weight;
      this.TTL = ttl;
    }
  }
}
