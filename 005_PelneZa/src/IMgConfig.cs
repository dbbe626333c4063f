namespace PelneZa
{
    public interface IMgConfig : ISingleton, System.IDisposable
    {
        bool EnableDeveloperMode
        {
            get;
            set;
        }

        /// <summary>
        /// Default interface member: an implementer that does not override it reports 0.
        /// </summary>
        int HttpTimeout
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Also a default member returning 0 unless an implementer provides its own value.
        /// </summary>
        public int ReconnectCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Default member returning null, so callers must allow for no version information.
        /// </summary>
        VersionModel AppVersionInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }
    }
}
