/*
 * A fixed table of texts, each returned by its own parameterless static method named by number, so
 * every call gives the same text. The texts include user messages, file, folder and sheet names, a
 * date-time format pattern, placeholder markers, and a regular expression that matches those
 * placeholders.
 */
namespace Resources
{
    /// <summary>
    /// The texts that FenvaTo's code takes by number.
    /// </summary>
    internal class StringTable
    {
        public static string GetString1() { return ""; }
        public static string GetString56() { return "请选择输出文件夹"; }
        public static string GetString57() { return "函证数据.xlsx"; }
        public static string GetString58() { return "请先选择输出文件夹"; }
        public static string GetString59() { return "将按模板重新生成Excel工作表，同名工作表会被替换，是否继续？"; }
        public static string GetString60() { return "提示"; }
        public static string GetString61() { return "正在生成Excel模板…"; }
        public static string GetString62() { return "函证信息"; }
        public static string GetString63() { return "函证编号"; }
        public static string GetString64() { return "#TABLE#"; }
        public static string GetString65() { return "Excel模板生成完成"; }
        public static string GetString66() { return "Excel模板已生成"; }
        public static string GetString67() { return "正在生成函证…"; }
        public static string GetString68() { return "函证_"; }
        /// <summary>
        /// A .NET custom date-time format: four-digit year, month, day, 24-hour hour, minute and
        /// second, all zero-padded with no separators, so every result is 14 digits.
        /// </summary>
        public static string GetString69() { return "yyyyMMddHHmmss"; }
        public static string GetString70() { return ".docx"; }
        public static string GetString71() { return "000209FF-0000-0000-C000-000000000046"; }
        public static string GetString72() { return "{{"; }
        public static string GetString73() { return "}}"; }
        public static string GetString74() { return "TABLE"; }
        public static string GetString75() { return "#"; }
        public static string GetString76() { return "函证生成完成"; }
        public static string GetString77() { return "函证已生成，是否打开输出文件夹？"; }
        public static string GetString78() { return "Templates"; }
        public static string GetString79() { return "复制模板失败："; }
        public static string GetString80() { return "银行询证函"; }
        public static string GetString81() { return "银行询证函.docx"; }
        public static string GetString82() { return "企业询证函"; }
        public static string GetString83() { return "企业询证函.docx"; }
        public static string GetString84() { return "确定删除输出文件夹中的模板吗？"; }
        public static string GetString85() { return "模板已删除"; }
        public static string GetString86() { return "删除模板失败："; }
        /// <summary>
        /// Verbatim pattern for text between double braces. The lazy .*? stops at the first closing
        /// pair, so "{{A}} {{B}}" yields two matches whose group 1 is A and then B.
        /// </summary>
        public static string GetString88() { return @"\{\{(.*?)\}\}"; }
        /// <summary>
        /// A carriage return followed by the bell character U+0007; in Word's object model the text
        /// of a table cell's range ends with this pair.
        /// </summary>
        public static string GetString89() { return "\r\a"; }
        public static string GetString90() { return "表格中未找到标记行"; }
    }
}
