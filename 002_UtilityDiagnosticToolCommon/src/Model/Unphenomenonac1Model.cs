/*
 * Carries one abnormality entry: id, unphenomenonac_no and unphenomenonac as in
 * UnphenomenonacModel, plus a second code in unphenomenonac_no1 and, per its comment, the English
 * reason text in unphenomenonac1.
 */
namespace UtilityDiagnosticTool.Common.Model
{
    public class Unphenomenonac1Model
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
        /// <summary>
        /// 异常编号ID
        /// </summary>
        public string unphenomenonac_no1
        {
            get;
            set;
        }
        /// <summary>
        /// 异常原因(英文)
        /// </summary>
        public string unphenomenonac1
        {
            get;
            set;
        }
    }
}
