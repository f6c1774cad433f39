/*
 * Holds the notice texts from table SystemPlacard: two backstage notices and the platform notice.
 */
using System;

namespace ObteVel.Model
{
    /// <summary>
    /// 系统公告（表 SystemPlacard）
    /// </summary>
    [Serializable]
    public class SystemPlacard
    {
        public string backstage1 { get; set; }

        public string backstage2 { get; set; }

        public string platformPlacard { get; set; }
    }
}
