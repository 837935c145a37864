/*
 * Extends a measurement point with the reason it was flagged.
 */
namespace Spc;

public class AnomalyPoint : SpcDataPoint
{
    /// <summary>
    /// 異常原因 (例如: "超出UCL", "超出LCL", "趨勢異常"等)
    /// </summary>
    public string Reason { get; set; } = null!;
}
