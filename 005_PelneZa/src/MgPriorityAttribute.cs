/*
 * Attribute carrying an integer priority that is fixed when it is constructed.
 */
using System;

namespace PelneZa
{
    public class MgPriorityAttribute:Attribute
    {
        private readonly int _priority;

        public MgPriorityAttribute(int priority) => _priority = priority;

        public int Priority => _priority;
    }
}
