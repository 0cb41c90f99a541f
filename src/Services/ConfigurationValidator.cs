/*
 * Collects configuration problems through chained checks and reports them at the end. Each Require
 * or Validate call reads one key or section, adds a message to the error or warning list and logs
 * it at once, then returns the same instance so calls can be chained. ThrowIfInvalid and
 * LogResults read the collected lists afterwards, so they belong after the checks. Nothing resets
 * the lists, so one instance keeps results from all earlier calls.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLia.Core.Services;

/// <summary>
/// Helper class for validating configuration parameters.
/// </summary>
public class ConfigurationValidator
{
    private readonly IConfiguration _configuration;
    private readonly ILogger<ConfigurationValidator> _logger;
    /// <summary>
    /// Error messages decide IsValid; warnings never make validation fail.
    /// </summary>
    private readonly List<string> _errors = new();
    private readonly List<string> _warnings = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationValidator"/> class.
    /// </summary>
    public ConfigurationValidator(IConfiguration configuration, ILogger<ConfigurationValidator> logger)
    {
        _configuration = configuration;
        _logger = logger;
    }

    /// <summary>
    /// Gets validation errors.
    /// </summary>
    public IReadOnlyList<string> Errors => _errors.AsReadOnly();

    /// <summary>
    /// Gets validation warnings.
    /// </summary>
    public IReadOnlyList<string> Warnings => _warnings.AsReadOnly();

    /// <summary>
    /// Gets whether validation passed (no errors).
    /// </summary>
    public bool IsValid => _errors.Count == 0;

    /// <summary>
    /// Validates that a required configuration section exists.
    /// </summary>
    public ConfigurationValidator RequireSection(string sectionPath, bool optional = false)
    {
        var section = _configuration.GetSection(sectionPath);
        // A section counts as present when it has a value or any child keys, so an empty object in
        // JSON settings may still be reported missing.
        if (!section.Exists())
        {
            var message = $"Required configuration section '{sectionPath}' is missing.";
            // Optional turns the missing-section message into a warning instead of an error; the
            // check itself is the same.
            if (optional)
            {
                _warnings.Add(message);
                _logger.LogWarning(message);
            }
            else
            {
                _errors.Add(message);
                _logger.LogError(message);
            }
        }
        return this;
    }

    /// <summary>
    /// Validates that a required configuration value exists.
    /// </summary>
    public ConfigurationValidator RequireValue(string keyPath, bool optional = false)
    {
        // Keys use the configuration path syntax, e.g. "Api:BaseUrl" for BaseUrl inside the Api
        // section.
        var value = _configuration[keyPath];
        // Whitespace-only values count as missing, so "   " fails the same way as an absent key.
        if (string.IsNullOrWhiteSpace(value))
        {
            var message = $"Required configuration value '{keyPath}' is missing or empty.";
            if (optional)
            {
                _warnings.Add(message);
                _logger.LogWarning(message);
            }
            else
            {
                _errors.Add(message);
                _logger.LogError(message);
            }
        }
        return this;
    }

    /// <summary>
    /// Validates that a configuration value is in a set of allowed values.
    /// </summary>
    public ConfigurationValidator RequireValueIn(string keyPath, string[] allowedValues, bool optional = false)
    {
        var value = _configuration[keyPath];
        if (string.IsNullOrWhiteSpace(value))
        {
            // Unlike RequireValue, a missing optional value here adds no warning at all.
            if (!optional)
            {
                _errors.Add($"Configuration value '{keyPath}' is required.");
                _logger.LogError("Configuration value '{KeyPath}' is required.", keyPath);
            }
            return this;
        }

        // Comparison ignores case, so "production" passes against "Production"; a value outside
        // the set is an error even when optional is true.
        if (!allowedValues.Contains(value, StringComparer.OrdinalIgnoreCase))
        {
            var message = $"Configuration value '{keyPath}' must be one of: {string.Join(", ", allowedValues)}. Current value: '{value}'";
            _errors.Add(message);
            _logger.LogError(message);
        }
        return this;
    }

    /// <summary>
    /// Validates that a configuration value can be parsed as the specified type.
    /// </summary>
    public ConfigurationValidator RequireType<T>(string keyPath, bool optional = false)
    {
        var value = _configuration[keyPath];
        if (string.IsNullOrWhiteSpace(value))
        {
            if (!optional)
            {
                _errors.Add($"Configuration value '{keyPath}' is required.");
                _logger.LogError("Configuration value '{KeyPath}' is required.", keyPath);
            }
            return this;
        }

        try
        {
            // Only these five types are checked; any other T, such as string, passes whenever the
            // value is present. double.Parse uses the current culture, so "1.5" or "1,5" may fail
            // depending on the machine.
            if (typeof(T) == typeof(int))
                _ = int.Parse(value);
            else if (typeof(T) == typeof(double))
                _ = double.Parse(value);
            else if (typeof(T) == typeof(bool))
                _ = bool.Parse(value);
            else if (typeof(T) == typeof(TimeSpan))
                _ = TimeSpan.Parse(value);
            else if (typeof(T) == typeof(Uri))
                _ = new Uri(value);
        }
        catch (Exception ex)
        {
            // Catches any parse exception, including FormatException and OverflowException, so
            // "99999999999" for int becomes an error rather than a crash.
            var message = $"Configuration value '{keyPath}' cannot be parsed as {typeof(T).Name}. Value: '{value}'. Error: {ex.Message}";
            _errors.Add(message);
            _logger.LogError(message);
        }
        return this;
    }

    /// <summary>
    /// Validates that a configuration value is a valid URL.
    /// </summary>
    public ConfigurationValidator RequireValidUrl(string keyPath, bool optional = false)
    {
        var value = _configuration[keyPath];
        if (string.IsNullOrWhiteSpace(value))
        {
            if (!optional)
            {
                _errors.Add($"Configuration value '{keyPath}' is required.");
                _logger.LogError("Configuration value '{KeyPath}' is required.", keyPath);
            }
            return this;
        }

        try
        {
            _ = new Uri(value);
        }
        catch (Exception ex)
        {
            var message = $"Configuration value '{keyPath}' is not a valid URL. Value: '{value}'. Error: {ex.Message}";
            _errors.Add(message);
            _logger.LogError(message);
        }
        return this;
    }

    /// <summary>
    /// Validates a custom condition.
    /// </summary>
    public ConfigurationValidator Validate(bool condition, string errorMessage, bool isError = true)
    {
        // isError false records the message as a warning, so IsValid is not affected.
        if (!condition)
        {
            if (isError)
            {
                _errors.Add(errorMessage);
                _logger.LogError(errorMessage);
            }
            else
            {
                _warnings.Add(errorMessage);
                _logger.LogWarning(errorMessage);
            }
        }
        return this;
    }

    /// <summary>
    /// Throws an exception if validation failed.
    /// </summary>
    public void ThrowIfInvalid()
    {
        if (!IsValid)
        {
            // Only errors go into the exception; errors ["A","B"] give "Configuration validation
            // failed:" followed by lines "  - A" and "  - B".
            var message = $"Configuration validation failed:\n  - {string.Join("\n  - ", _errors)}";
            throw new InvalidOperationException(message);
        }
    }

    /// <summary>
    /// Logs validation results summary.
    /// </summary>
    public void LogResults()
    {
        // Errors and warnings are logged again here in full even though each check already logged
        // its own message.
        if (IsValid && _warnings.Count == 0)
        {
            _logger.LogInformation("Configuration validation passed successfully.");
            return;
        }

        if (_errors.Count > 0)
        {
            _logger.LogError("Configuration validation failed with {Count} error(s):", _errors.Count);
            foreach (var error in _errors)
            {
                _logger.LogError("  - {Error}", error);
            }
        }

        if (_warnings.Count > 0)
        {
            _logger.LogWarning("Configuration validation found {Count} warning(s):", _warnings.Count);
            foreach (var warning in _warnings)
            {
                _logger.LogWarning("  - {Warning}", warning);
            }
        }
    }
}
