/*
 * Builds entries for three properties of one PlayerSettings object, plus a reset button for their
 * group. It then edits the properties through the entries and prints every entry after each step.
 * All the entries read and write the same settings instance, and each PlayerSettings setter raises
 * PropertyChanged, so a value written by an entry or by the reset shows in the next Print. Each
 * entry is built by reflection from its property's attributes, so those attributes decide the
 * group, format, choices and defaults that are printed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common.Config.Attributes;
using Common.Interfaces.Enums;
using Common.Interfaces.Setup;
using Common.SettingsUi.ViewModels;

var settings = new PlayerSettings();
Type type = typeof(PlayerSettings);
var title = new SettingViewModel(type.GetProperty(nameof(PlayerSettings.Title)), settings);
var volume = new IntSettingViewModel(type.GetProperty(nameof(PlayerSettings.Volume)), settings, true);
var quality = new SettingViewModel(type.GetProperty(nameof(PlayerSettings.Quality)), settings);
var reset = new ResetButtonSettingViewModel(type.GetProperty(nameof(PlayerSettings.ResetPlayer)), settings);

Print("Entries:");
title.Value = "Evening";
volume.Value = "250";
Console.WriteLine($"Volume set to \"250\": {volume.FormattedValue}");
volume.Value = "";
Console.WriteLine($"Volume set to \"\": {volume.FormattedValue}");
quality.Value = Quality.Best;
Print("After editing:");
reset.ResetCommand.Execute(null);
Print($"After \"{reset.Name}\":");

void Print(string heading)
{
    Console.WriteLine(heading);
    foreach (BaseSettingViewModel entry in new BaseSettingViewModel[] { title, volume, quality })
    {
        // Display names win over raw values. Quality prints its three names, paired by position
        // with the members left after Lossless is excluded. Volume has no names, so it prints the
        // eleven decimals 0 to 100 by 10 from its range. An entry with neither prints no choices.
        IEnumerable<object> shown = (IEnumerable<object>)entry.AvailableValueNames?.Values ?? entry.AvailableValues;
        string choices = shown == null ? "" : $" (choices: {string.Join(", ", shown)})";
        Console.WriteLine($"  [{entry.Group}] {entry.Name}: {entry.FormattedValue}{choices}");
    }
}

public enum Quality { Draft, Normal, Best, Lossless }

/// <summary>
/// The caller's settings: setters raise PropertyChanged, and access levels are kept per property.
/// </summary>
public class PlayerSettings : ISettings
{
    private readonly Dictionary<string, AccessLevel> m_levels = new Dictionary<string, AccessLevel>();
    private string m_title = "Untitled";
    private int m_volume = 50;
    private Quality m_quality = Quality.Normal;

    public event PropertyChangedEventHandler PropertyChanged;

    public AccessLevel GetAccessLevel(string propertyName, AccessLevel defaultLevel = AccessLevel.User)
        => m_levels.TryGetValue(propertyName, out AccessLevel level) ? level : defaultLevel;

    public void SetAccessLevel(string propertyName, AccessLevel level) => m_levels[propertyName] = level;

    [Description("Window title"), Group("Player"), Format("\"{0}\""), Default("Untitled")]
    public string Title { get => m_title; set => Set(ref m_title, value); }

    [Group("Player"), Format("{0} %"), AvailableValuesRange(0, 100, 10), Default(50)]
    public int Volume { get => m_volume; set => Set(ref m_volume, value); }

    [Group("Player"), ExcludedValues(Quality.Lossless), AvailableValueNames("Draft (fast)", "Normal", "Best (slow)")]
    public Quality Quality { get => m_quality; set => Set(ref m_quality, value); }

    [Description("Reset player"), Group("Player"), DoNotShow]
    public object ResetPlayer => null;

    /// <summary>
    /// Raises PropertyChanged on every assignment, equal value or not, named by the calling
    /// property. The entries listen for it to stay current.
    /// </summary>
    private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
