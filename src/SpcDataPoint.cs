/*
 * One measurement: its position, value, time and optional source record.
 */
namespace Spc;

public class SpcDataPoint
{
    public int Index { get; set; }

    public double Value { get; set; }

    public DateTime Timestamp { get; set; }

    public object? OriginData { get; set; }
}
