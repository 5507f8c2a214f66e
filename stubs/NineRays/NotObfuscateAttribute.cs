// Stand-in for the obfuscator's marker attribute: it only marks a member, and does nothing.
using System;

namespace NineRays.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class NotObfuscateAttribute : Attribute { }
}
