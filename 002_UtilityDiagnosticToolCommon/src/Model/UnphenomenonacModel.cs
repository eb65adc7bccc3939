/*
 * Holds one abnormality entry: its own id, the code in unphenomenonac_no that DAL_Unphenomenonac
 * filters with ISNUMERIC, and the Chinese reason text.
 */
namespace UtilityDiagnosticTool.Common.Model
{
    public class UnphenomenonacModel
    {
        /// <summary>
        /// 自身唯一ID
        /// </summary>
        public string id
        {
            get;
            set;
        }
        /// <summary>
        /// 异常编号ID
        /// </summary>
        public string unphenomenonac_no
        {
            get;
            set;
        }
        /// <summary>
        /// 异常原因(中文)
        /// </summary>
        public string unphenomenonac
        {
            get;
            set;
        }
    }
}
