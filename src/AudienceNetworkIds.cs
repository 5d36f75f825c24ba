/*
 * Maps an ad type and an optimisation choice to an Audience Network placement id. GetId picks one
 * of six fixed strings through nested switches. AudienceNetworkManager and
 * AudienceNetworkNativeBase call it with the optimisation set in the Inspector.
 */
using UnityEngine;

public static class AudienceNetworkIds
{
    /// <summary>
    /// fillRate and eCPM each have their own set of three placement ids, one per adType.
    /// </summary>
    public enum adOptimization { fillRate, eCPM }
    public enum adType { banner, insterstitial, native }

    public static readonly string banner_fillRate = "YOUR_BANNER_FILLRATE_PLACEMENT_ID";
    public static readonly string insterstitial_fillRate = "YOUR_INTERSTITIAL_FILLRATE_PLACEMENT_ID";
    public static readonly string native_fillRate = "YOUR_NATIVE_FILLRATE_PLACEMENT_ID";

    public static readonly string banner_eCPM = "YOUR_BANNER_ECPM_PLACEMENT_ID";
    public static readonly string insterstitial_eCPM = "YOUR_INTERSTITIAL_ECPM_PLACEMENT_ID";
    public static readonly string native_eCPM = "YOUR_NATIVE_ECPM_PLACEMENT_ID";

    /// <summary>
    /// For example, GetId(native, eCPM) returns native_eCPM. An enum value outside the listed cases
    /// leaves the result as the empty string set below.
    /// </summary>
    public static string GetId(adType type, adOptimization optimization)
    {
        string res = string.Empty;

        switch (optimization)
        {
            case adOptimization.fillRate:

                switch (type)
                {
                    case adType.banner:
                        res = banner_fillRate;
                        break;
                    case adType.insterstitial:
                        res = insterstitial_fillRate;
                        break;
                    case adType.native:
                        res = native_fillRate;
                        break;
                }

                break;

            case adOptimization.eCPM:

                switch (type)
                {
                    case adType.banner:
                        res = banner_eCPM;
                        break;
                    case adType.insterstitial:
                        res = insterstitial_eCPM;
                        break;
                    case adType.native:
                        res = native_eCPM;
                        break;
                }

                break;
        }
        return res;
    }

}
