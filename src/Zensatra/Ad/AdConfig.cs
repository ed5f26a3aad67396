/*
 * Holds the ad library's global settings: which server environment to use, the app identity, the
 * AdMob test devices, and the wire codes for each network. Code2Id and Id2Code convert between
 * those codes and the AdNetwork.Id and AdNetworkMovie.Id enums. Each conversion throws on any
 * value it does not know. Init has to run before appCode or appVersion is read.
 */
using System;
using System.Collections.Generic;

namespace Zensatra.Ad {
public class AdConfig {
    public const string LIBRARY_VERSION = "1.1.1";

    /// <summary>
    /// Debug builds default to Staging and release builds to Production. The field is public and
    /// writable, so it can be changed before AD_SERVER_URL is read.
    /// </summary>
    public static Env env =
        UnityEngine.Debug.isDebugBuild ? Env.Staging : Env.Production;
    /// <summary>
    /// The URL is recomputed on every read from the current env. An Env value cast from an
    /// out-of-range integer falls through to the exception.
    /// </summary>
    public static string AD_SERVER_URL {
        get {
            switch (env) {
            case Env.Development:
                return "http://dev.adserver.example";
            case Env.Staging:
                return "http://stg.adserver.example";
            case Env.Production:
                return "http://adserver.example";
            default:
                throw new Exception("env=" + env);
            }
        }
    }

    public enum Env {
        Development,
        Staging,
        Production,
    }

    public const int OS_CODE_OTHER   = 0;
    public const int OS_CODE_ANDROID = 1;
    public const int OS_CODE_IOS     = 2;

    /// <summary>
    /// Code2Id and Id2Code switch on these strings in both directions. A code added here needs a
    /// case in each of them to round-trip.
    /// </summary>
    public const string AD_CODE_ADMOB_MEDIATION = "admob_mediation";
    public const string AD_CODE_NEND            = "nend";
    public const string AD_CODE_ZENSATRA         = "zensatra";
    public const string AD_CODE_ADMOB           = "admob";
    public const string AD_CODE_IAD             = "iad";
    public const string AD_CODE_IMOBILE         = "imobile";

    public const string MOVIE_CODE_UNITY_ADS = "unity_ads";
    public const string MOVIE_CODE_ADCOLONY  = "adcolony";

    public enum ResultSendMode {
        EveryTime,
        InBoot,
        Stop,
    }

    public enum ResultType {
        /// <summary>
        /// The numbering starts at 1, so a default (zero) value is not a valid result.
        /// </summary>
        Success = 1,
        Failed = 2,
        Click = 3,
    }

    public enum ResultTypeMovie {
        Success = 1,
        Failed = 2,
        Show = 3,
    }

    /// <summary>
    /// Both stay null until Init assigns them.
    /// </summary>
    public static string appCode { get; private set; }
    public static string appVersion { get; private set; }

    public static List<string> adMobTestDevices =
        new List<string>();

    public static void Init(string appCode, string appVersion) {
        AdConfig.appCode = appCode;
        AdConfig.appVersion = appVersion;
    }

    /// <summary>
    /// Duplicates are skipped with a linear Contains check, but only when adding through this
    /// method. The list itself is public and can be changed directly.
    /// </summary>
    public static void AddAdMobTestDevice(string deviceId) {
        if (!adMobTestDevices.Contains(deviceId)) {
            adMobTestDevices.Add(deviceId);
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Unknown codes, including null, go to default and
    /// throw.
    /// </summary>
    public static AdNetwork.Id Code2Id(string adCode) {
        switch (adCode) {
        case AD_CODE_ADMOB_MEDIATION:
            return AdNetwork.Id.AdMobMediation;
        case AD_CODE_NEND:
            return AdNetwork.Id.Nend;
        case AD_CODE_ZENSATRA:
            return AdNetwork.Id.Zensatra;
        case AD_CODE_ADMOB:
            return AdNetwork.Id.AdMob;
        case AD_CODE_IAD:
            return AdNetwork.Id.iAd;
        case AD_CODE_IMOBILE:
            return AdNetwork.Id.iMobile;
        default:
            throw new Exception("not supported adCode=" + adCode);
        }
    }

    /// <summary>
    /// This overload and the movie overload below share a name and are told apart only by the enum
    /// type of the argument.
    /// </summary>
    public static string Id2Code(AdNetwork.Id adId) {
        switch (adId) {
        case AdNetwork.Id.AdMobMediation:
            return AD_CODE_ADMOB_MEDIATION;
        case AdNetwork.Id.Nend:
            return AD_CODE_NEND;
        case AdNetwork.Id.Zensatra:
            return AD_CODE_ZENSATRA;
        case AdNetwork.Id.AdMob:
            return AD_CODE_ADMOB;
        case AdNetwork.Id.iAd:
            return AD_CODE_IAD;
        case AdNetwork.Id.iMobile:
            return AD_CODE_IMOBILE;
        default:
            throw new Exception("not supported adId=" + adId);
        }
    }

    /// <summary>
    /// Only the two movie codes are accepted; any other string throws.
    /// </summary>
    public static AdNetworkMovie.Id Code2IdMovie(string movieCode) {
        switch (movieCode) {
        case MOVIE_CODE_UNITY_ADS:
            return AdNetworkMovie.Id.UnityAds;
        case MOVIE_CODE_ADCOLONY:
            return AdNetworkMovie.Id.AdColony;
        default:
            throw new Exception("not supported movieCode=" + movieCode);
        }
    }

    public static string Id2Code(AdNetworkMovie.Id movieId) {
        switch (movieId) {
        case AdNetworkMovie.Id.UnityAds:
            return MOVIE_CODE_UNITY_ADS;
        case AdNetworkMovie.Id.AdColony:
            return MOVIE_CODE_ADCOLONY;
        default:
            throw new Exception("not supported movieId=" + movieId);
        }
    }
}
}
