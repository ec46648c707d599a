using System;
using Newtonsoft.Json;

/// <summary>
/// Represents a glossary type supported by DeepL, which defines the format of the glossary data.
/// </summary>
/// <remarks>Use this enumeration to specify the format when exporting or importing glossary files with
/// DeepL. TSV and CSV are common formats for tabular data exchange.</remarks>
public enum DeepLGlossaryType: byte {
    /// <summary>
    /// Tab-separated values.
    /// </summary>
    TSV,
    /// <summary>
    /// Comma-separated values.
    /// </summary>
    CSV
}

/// <summary>
/// Represents a glossary specification with source and target languages.
/// </summary>
public interface IGlossaryModel {
    /// <summary>
    /// Nullable because a glossary has no id until one has been assigned.
    /// </summary>
    Guid? GlossaryId { get; set; }
    string Name { get; set; }
    string SourceLanguage { get; set; }
    string TargetLanguage { get; set; }
    /// <summary>
    /// Read-only, so it is derived from SourceLanguage and TargetLanguage rather than set on its
    /// own.
    /// </summary>
    string LanguageCombination { get; }
}
