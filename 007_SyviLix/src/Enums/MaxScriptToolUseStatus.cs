namespace SyviLix.Enums
{
    /// <summary>
    /// Each member is named after its own numeric code, so the name and the value must change
    /// together.
    /// </summary>
    public enum MaxScriptToolUseStatus
    {
        /// <summary>
        /// 未使用脚本工具
        /// </summary>
        CODE_106103004 = 106103004,

        /// <summary>
        /// 使用成功
        /// </summary>
        CODE_106103005 = 106103005,

        /// <summary>
        /// 打开脚本工具 未绑定脚本工具插件
        /// </summary>
        CODE_106103006 = 106103006,

        /// <summary>
        /// 打开脚本工具 成功
        /// </summary>
        CODE_106103007 = 106103007,

        /// <summary>
        /// 打开使用 成功
        /// </summary>
        CODE_106103008 = 106103008,

        /// <summary>
        /// 运行脚本工具
        /// </summary>
        CODE_106103009 = 106103009,

        /// <summary>
        /// 脚本超出有效期
        /// </summary>
        CODE_106102004 = 106102004,

        /// <summary>
        /// 对象不能为空
        /// </summary>
        CODE_106102005 = 106102005,
        
        /// <summary>
        /// 保存失败
        /// </summary>
        CODE_106102006 = 106102006,

        /// <summary>
        /// 脚本无可用竖杆数
        /// </summary>
        CODE_106102007 = 106102007,

        /// <summary>
        /// 脚本无可用灯光数
        /// </summary>
        CODE_106102008 = 106102008,

        /// <summary>
        /// 实际产生使用
        /// </summary>
        CODE_106102009 = 106102009
    }
}
