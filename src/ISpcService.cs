/*
 * Declares the asynchronous call that builds a complete SpcResult for one parameter and station
 * over a time window.
 */
namespace Spc;

public interface ISpcService
{
    /// <summary>
    /// 計算 I圖 / MR圖 相關數據
    /// </summary>
    /// <param name="parameterName">參數ID</param>
    /// <param name="spotName">站點名稱</param>
    /// <returns>SPC 計算結果</returns>
    Task<SpcResult> CalculateIMRAsync(string parameterName,string spotName, DateTime startTime, DateTime endTime);
}
