using Pub_Class;

namespace ObriRen.ERP
{
    /// <summary>
    /// Resolves a bare INI file name against ClsPub.AppPath. AppPath must be set first, or the path
    /// becomes "\" plus the file name.
    /// </summary>
    class ClsIni
    {
        /// <summary>
        /// 写当前运行目录Ini的内容
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="keyvalue"></param>
        /// <param name="FileName">Ini文件名称(不带路径)</param>
        /// <returns></returns>
        public bool WriteIni(string section, string key, string keyvalue, string FileName)
        {
            // FileName must not include a directory, because AppPath and a backslash are always
            // prepended.
            return Pub_Class.ClsIni.WriteIni(section, key, keyvalue, ClsPub.AppPath + @"\" + FileName);
        }

        /// <summary>
        /// 读当前运行目录Ini的内容
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="FileName">Ini文件名称(不带路径)</param>
        public string ReadIni(string section, string key, string FileName)
        {
            return Pub_Class.ClsIni.ReadIni(section, key, ClsPub.AppPath + @"\" + FileName);
        } 
    }
}
