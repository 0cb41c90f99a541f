/*
 * Builds a ConfigurationValidator over in-memory configuration and a logger that records every
 * entry. The tests chain its Require and Validate checks, which collect errors and warnings
 * instead of stopping at the first failure. They then read IsValid, Errors and Warnings,
 * ThrowIfInvalid's message, or what LogResults wrote.
 */
using MelnoLia.Core.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace MelnoLia.Core.Tests;

public class ConfigurationValidatorTests
{
    /// <summary>Keeps what is logged, as level and message.</summary>
    private class ListLogger : ILogger<ConfigurationValidator>
    {
        /// <summary>
        /// Entries keeps level and formatted message in the order they were logged.
        /// </summary>
        public List<(LogLevel Level, string Message)> Entries { get; } = new();
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        /// <summary>
        /// Returning true means every level is captured.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel level, EventId id, TState state, Exception? ex, Func<TState, Exception?, string> format) =>
            Entries.Add((level, format(state, ex)));
    }

    /// <summary>
    /// xUnit creates a new class instance per test, so each test starts with an empty logger.
    /// </summary>
    private readonly ListLogger _logger = new();

    /// <summary>
    /// Each tuple becomes one key; colon-separated keys such as "Api:Url" create the section "Api".
    /// </summary>
    private ConfigurationValidator Validator(params (string Key, string? Value)[] values) =>
        new(new ConfigurationBuilder().AddInMemoryCollection(values.Select(v => KeyValuePair.Create(v.Key, v.Value))).Build(), _logger);

    [Fact]
    public void Chained_checks_collect_errors_and_warnings_and_ThrowIfInvalid_lists_the_errors()
    {
        // Four errors: Blank is whitespace only, Env is present but not in the list (optional does
        // not excuse that), "three" is not an int, and the URL is invalid. Three warnings: the
        // optional Cache section and Name value are absent, plus the custom warning.
        var validator = Validator(("Api:Url", "not a url"), ("Api:Retries", "three"), ("Env", "Staging"), ("Blank", "  "))
            .RequireSection("Api")
            .RequireSection("Cache", optional: true)
            .RequireValue("Blank")
            .RequireValue("Name", optional: true)
            .RequireValueIn("Env", ["Development", "Production"], optional: true)
            .RequireType<int>("Api:Retries")
            .RequireValidUrl("Api:Url")
            .Validate(false, "custom warning", isError: false);

        Assert.False(validator.IsValid);
        Assert.Equal(4, validator.Errors.Count);
        Assert.Equal(3, validator.Warnings.Count);
        var thrown = Assert.Throws<InvalidOperationException>(validator.ThrowIfInvalid);
        // Errors are listed in check order, each on a new line after "  - ".
        Assert.StartsWith("Configuration validation failed:\n  - Required configuration value 'Blank' is missing or empty.", thrown.Message);
        Assert.Contains("'Env' must be one of: Development, Production. Current value: 'Staging'", thrown.Message);
        Assert.Contains("cannot be parsed as Int32", thrown.Message);
        Assert.Contains("'Api:Url' is not a valid URL", thrown.Message);
    }

    [Fact]
    public void Present_valid_and_absent_optional_values_pass()
    {
        // "production" passes against "Production", so the comparison ignores case. "00:00:30"
        // parses as a TimeSpan.
        var validator = Validator(("Env", "production"), ("Timeout", "00:00:30"), ("Url", "https://api.example/"))
            .RequireValueIn("Env", ["Development", "Production"])
            .RequireType<TimeSpan>("Timeout")
            .RequireValidUrl("Url")
            .RequireValueIn("Missing", ["a"], optional: true)
            .RequireType<int>("Missing", optional: true)
            .RequireValidUrl("Missing", optional: true)
            .Validate(true, "never");

        Assert.True(validator.IsValid);
        // Absent optional keys on RequireValueIn, RequireType and RequireValidUrl add no warning
        // at all, and Validate(true, ...) records nothing.
        Assert.Empty(validator.Warnings);
        validator.ThrowIfInvalid();
    }

    [Fact]
    public void Absent_required_values_are_errors_for_each_check()
    {
        // With no configuration, each required check adds "is required.". Validate's failure
        // counts as an error unless isError is false.
        var validator = Validator()
            .RequireValueIn("A", ["x"])
            .RequireType<bool>("B")
            .RequireValidUrl("C")
            .Validate(false, "custom error");

        Assert.Equal(new[] { "Configuration value 'A' is required.", "Configuration value 'B' is required.",
            "Configuration value 'C' is required.", "custom error" }, validator.Errors);
    }

    [Fact]
    public void LogResults_reports_success_or_each_error_and_warning()
    {
        // With no errors or warnings, exactly one Information entry is logged.
        Validator().LogResults();
        Assert.Equal((LogLevel.Information, "Configuration validation passed successfully."), Assert.Single(_logger.Entries));

        _logger.Entries.Clear();
        // The expected list shows the two failures logged first; after them come a header with the
        // count and each item again, errors at Error level and warnings at Warning.
        Validator().Validate(false, "broken").Validate(false, "odd", isError: false).LogResults();

        Assert.Equal(new[]
        {
            (LogLevel.Error, "broken"), (LogLevel.Warning, "odd"),
            (LogLevel.Error, "Configuration validation failed with 1 error(s):"), (LogLevel.Error, "  - broken"),
            (LogLevel.Warning, "Configuration validation found 1 warning(s):"), (LogLevel.Warning, "  - odd"),
        }, _logger.Entries);
    }
}
