/*
 * Signal carrying the feature that has just become available.
 */
using strange.extensions.signal.impl;

namespace Fenradex.Core.Features
{
    public class FeatureUnlocked : Signal<GameFeature> { }
}
