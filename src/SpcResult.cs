/*
 * Holds the outcome of an individuals and moving-range analysis: center lines and limits for both
 * charts, capability indices, summary statistics, and the points and moving ranges behind them.
 * Most values are set by whoever fills the object. Max, Min and Range are instead recomputed from
 * DataPoints on every read, and MR_LCL is fixed at zero.
 */
namespace Spc;

/// <summary>
/// DataPoints must hold at least one point before Max, Min or Range is read, because LINQ Max and
/// Min throw on an empty sequence. For example, values 3, 7 and 5 give Range 7 - 3 = 4.
/// </summary>
public class SpcResult
{
    /// <summary>
    /// I圖的中心線
    /// </summary>
    public double I_CL { get; set; }

    /// <summary>
    /// I圖的上管制界限
    /// </summary>
    public double I_UCL { get; set; }

    /// <summary>
    /// I圖的下管制界限
    /// </summary>
    public double I_LCL { get; set; }

    /// <summary>
    /// MR圖的中心線
    /// </summary>
    public double MR_CL { get; set; }

    /// <summary>
    /// MR圖的上管制界限
    /// </summary>
    public double MR_UCL { get; set; }

    /// <summary>
    /// MR圖的下管制界限
    /// </summary>
    public double MR_LCL => 0; // 一般為0

    /// <summary>
    /// 製程能力指數(CP)
    /// </summary>
    public double CP { get; set; }

    /// <summary>
    /// 製程能力指數(CPK)
    /// </summary>
    public double CPK { get; set; }

    /// <summary>
    /// 最大值
    /// </summary>
    public double Max => DataPoints.Max(dp => dp.Value);

    /// <summary>
    /// 最小值
    /// </summary>
    public double Min => DataPoints.Min(dp => dp.Value);

    /// <summary>
    /// 極差(Range)
    /// </summary>
    public double Range => Max - Min;

    /// <summary>
    /// 平均值(AVG)
    /// </summary>
    public double Avg { get; set; }

    /// <summary>
    /// 站點的標準差 (std dev)
    /// </summary>
    public double StdDev { get; set; }

    /// <summary>
    /// 紀錄原始資料點
    /// </summary>
    public List<SpcDataPoint> DataPoints { get; set; } = [];

    /// <summary>
    /// 移動極差集合
    /// </summary>
    public List<double> MovingRanges { get; set; } = [];

    /// <summary>
    /// 異常點集合
    /// </summary>
    public List<AnomalyPoint> AnomalousPoints { get; set; } = [];

    /// <summary>
    /// 製程能力改善建議(若製程能力不足)
    /// </summary>
    public string CapabilitySuggestion { get; set; } = string.Empty;
}
