// Stand-in for the host's Soneta.Tools.Bool: a row's yes/no feature read by name.
using Soneta.Business;

namespace Soneta.Tools.Bool;

public static class BoolExtensions
{
    public static bool GetBool(this FeatureCollection features, string name) => features.TryGetValue(name, out object value) && (bool)value;
}
