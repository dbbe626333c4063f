using System;

namespace FirstPage
{
    /// <summary>
    /// This module's session options: m_RandomNum is a number drawn once per run.
    /// </summary>
    public class OptionsService
    {
        public static OptionsService Instance { get; } = new OptionsService();

        public int m_RandomNum { get; } = new Random().Next();
    }
}
