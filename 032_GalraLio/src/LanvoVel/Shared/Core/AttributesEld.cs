/*
 * Declares two empty marker attributes for methods; MeansImplicitUse tells JetBrains tooling that
 * tagged methods count as used even with no visible callers.
 */
using System;
using JetBrains.Annotations;

namespace LanvoVel.Shared.Core {
    [AttributeUsage(AttributeTargets.Method)]
    [MeansImplicitUse]
    public class FsmCallbackAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    [MeansImplicitUse]
    public class AnimationEventAttribute : Attribute { }
}
