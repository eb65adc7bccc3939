/*
 * Holds culture names as compile-time string constants; the first two are all lowercase, while the
 * later ones use the mixed-case language-REGION form.
 */
namespace UtilityDiagnosticTool
{
    static class LanguageTypeConst
    { 
        public const string en_us = "en-us";
        public const string zh_cn = "zh-cn";
        //新增语言
        public const string de_DE = "de-DE";//德语
        public const string pl_PL = "pl-PL";//波兰语
        public const string fr_FR = "fr-FR";//法语
        public const string es_ES = "es-ES";//西班牙语
        public const string it_IT = "it-IT";//意大利
  
    }
}
