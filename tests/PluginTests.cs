/*
 * Checks two plugin helpers on their own: the JSON extension methods and the wrapper around a
 * native capture-capabilities response. The class doesn't derive from GameTest, so there is no
 * engine reset and no check of the exception log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using Xunit;

public class PluginTests
{
    [Fact]
    public void JsonRoundTripsAndRefusesTheOtherShape()
    {
        var table = new Hashtable { ["name"] = "Dave", ["lives"] = 3 };
        var back = table.toJson().hashtableFromJson();
        Assert.Equal("Dave", back["name"]);
        // Numbers come back as double, so 3 returns as 3.0.
        Assert.Equal(3.0, back["lives"]);

        var dict = new Dictionary<string, string> { ["skin"] = "Davita" };
        Assert.Equal("Davita", dict.toJson().hashtableFromJson()["skin"]);

        Assert.Equal(new ArrayList { 1.0, "a" }, "[1, \"a\"]".arrayListFromJson());
        // Each parser returns null for JSON of the other shape and for malformed text.
        Assert.Null(dict.toJson().arrayListFromJson());
        Assert.Null("[1]".hashtableFromJson());
        Assert.Null("{not json".hashtableFromJson());
    }

    [Fact]
    public void CaptureCapabilitiesResponseWrapsTheNativeResponse()
    {
        // A zero pointer yields no wrapper.
        Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));

        // A VALID status counts as success with data, while ERROR_INTERNAL doesn't.
        var good = VideoManager.NewCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.VALID);
        var response = GetCaptureCapabilitiesResponse.FromPointer(good);
        Assert.True(response.RequestSucceeded());
        Assert.True(CommonTypesUtil.StatusIsSuccess((ResponseStatus)response.GetStatus()));
        Assert.NotNull(response.GetData());

        var bad = GetCaptureCapabilitiesResponse.FromPointer(VideoManager.NewCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus.ERROR_INTERNAL));
        Assert.False(bad.RequestSucceeded());
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)bad.GetStatus()));

        // Disposing twice is allowed, and afterwards the native response is no longer live.
        response.Dispose();
        response.Dispose();
        Assert.False(VideoManager.IsLive(good));
    }
}
