/*
 * Runs the loading scene's usingjason component until it asks for the next scene, then checks the
 * language files it writes, the PlayerPrefs it sets from a geolocation answer and its progress
 * bar. Loader builds the component with its two texts and fill image, runs up to 1000 until a
 * scene is requested, then steps once more. The second test has no web root and a custom language
 * list.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoaderTests
{
    static usingjason Loader()
    {
        usingjason loader = null;
        PlayerHost.BuildScene(() =>
        {
            loader = Host.Add<usingjason>("Loader");
            loader.txttLoader = Host.Add<Text>("TextLoader");
            loader.TextVersion = Host.Add<Text>("TextVersion");
            loader.loaderimage = Host.Add<Image>("LoaderBar");
        });
        // Scene loading is asked for, not performed, so SceneAsked marks the end of loading.
        Assert.True(PlayerHost.RunUntil(() => PlayerHost.SceneAsked != null, 1000));
        PlayerHost.Step();
        return loader;
    }

    [Fact]
    public void CopiesDataStoresCountryAndOpensFeedingScene()
    {
        Host.Fresh();
        var loader = Loader();
        Assert.Equal("CardBoardPlusNewAnimalFeeding", PlayerHost.SceneAsked);
        Assert.Contains("\"bahasa\"", File.ReadAllText(Host.Info("listlanguage.txt")));
        Assert.True(new FileInfo(Host.Info("LanguageDatabahasa.txt")).Length > 100);
        Assert.Equal("https://www.studio.example/store/id", PlayerPrefs.GetString("linkStore"));
        Assert.Equal("Indonesia", PlayerPrefs.GetString("countryAccess"));
        Assert.Equal("ID", PlayerPrefs.GetString("country_code"));
        Assert.Equal(0, PlayerPrefs.GetInt("country_lock", -1));
        Assert.Equal(System.DateTime.UtcNow.ToString("ddMMyyyy"), PlayerPrefs.GetString("today"));
        // The bar stops at 0.99 when the next scene is requested.
        Assert.Equal(0.99f, loader.loaderimage.fillAmount, 3);
        Assert.Empty(PlayerHost.Errors);
    }

    [Fact]
    public void NoGeolocationAnswerKeepsDefaultsAndAListedLanguageWithoutFileIsEmpty()
    {
        Host.Fresh();
        PlayerHost.WebRoot = null;
        // Listing "turkiye" leads to an empty LanguageDataturkish.txt and no turkishFlag.octa,
        // while the default store link and country stay in place.
        File.WriteAllText(Host.Info("listlanguage.txt"), "{\"country\":[\"english\",\"turkiye\"]}");
        Loader();
        Assert.Equal("https://www.studio.example/store", PlayerPrefs.GetString("linkStore"));
        Assert.Equal("Indonesia", PlayerPrefs.GetString("countryAccess"));
        Assert.False(PlayerPrefs.HasKey("country_code"));
        Assert.Equal(0, new FileInfo(Host.Info("LanguageDataturkish.txt")).Length);
        Assert.False(File.Exists(Host.Info("turkishFlag.octa")));
        Assert.Equal("CardBoardPlusNewAnimalFeeding", PlayerHost.SceneAsked);
    }
}
