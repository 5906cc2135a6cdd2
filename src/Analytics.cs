/*
 * Sends analytics events: each public LogEvent overload forwards to a matching private builder,
 * which appends the player's level, gems and gold, flattens every name/value pair into one text
 * string and passes it to GoogleAnalyticsV3.instance.LogEvent. An exception from that send call is
 * caught and written to the Unity log instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct AnalyticParameter
{
    public string parameterName;
    public string parameterValue;

    /// <summary>
    /// Both parts are trimmed, and the value is converted with ToString, so a null value throws
    /// NullReferenceException here.
    /// </summary>
    public AnalyticParameter(string parameterName, object parameterValue)
    {
        this.parameterName = parameterName.Trim();
        this.parameterValue = parameterValue.ToString().Trim();
    }
}

public class Analytics
{
    public static void LogEvent(string eventName)
    {
        // Only this overload trims the event name; the other two pass it unchanged.
        LogFirebaseEvent(eventName.Trim());
    }

    public static void LogEvent(string eventName, string category, object action, object label, object value)
    {
        LogFirebaseEvent(eventName, category, action, label, value);
    }

    public static void LogEvent(string eventName, params AnalyticParameter[] parameters)
    {
        LogFirebaseEvent(eventName, parameters);
    }

    private static void LogFirebaseEvent(string eventName, string category, object action, object label, object value)
    {
        string parameters = string.Empty;
        string firebaseParameters = string.Empty;

        // The four caller values come first, then three player-state values read at call time, so
        // User's singleton and its CurrentLevel must already exist.
        AnalyticParameter[] analyticParameters = new AnalyticParameter[]
        {
            new AnalyticParameter("Category", category),
            new AnalyticParameter("Action", action.ToString()),
            new AnalyticParameter("Label", label.ToString()),
            new AnalyticParameter("Value", value.ToString()),
            new AnalyticParameter("UserLevel", SingletonGameObject<User>.Instance.CurrentLevel.levelValue),
            new AnalyticParameter("Crystals", User.Gems),
            new AnalyticParameter("Money", User.Gold)
        };



        foreach (var item in analyticParameters)
        {
            // Each pair ends with " . ", including the last, e.g. "Category = Shop . Action = Buy
            // . " for the first two entries.
            parameters += item.parameterName + " = " + item.parameterValue + " . ";
        }

        try
        {
            // firebaseParameters stays empty and the last argument is 0 in every overload.
            GoogleAnalyticsV3.instance.LogEvent(eventName , parameters , firebaseParameters , 0);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

    }
    private static void LogFirebaseEvent(string eventName, params AnalyticParameter[] _parameters)
    {
        string parameters = string.Empty;
        string firebaseParameters = string.Empty;

        List<AnalyticParameter> existingParameters = new List<AnalyticParameter>();

        for (int i = 0; i < _parameters.Length; i++)
        {
            // Rebuilding each entry trims it again; a parameter whose name or value is null throws
            // here, before anything is sent.
            existingParameters.Add(new AnalyticParameter(_parameters[i].parameterName, _parameters[i].parameterValue));
        }

        // Player-state values are appended after the caller's parameters, so a caller-supplied
        // "UserLevel" would appear twice in the string.
        existingParameters.Add(new AnalyticParameter("UserLevel", SingletonGameObject<User>.Instance.CurrentLevel.levelValue));
        existingParameters.Add(new AnalyticParameter("Crystals", User.Gems));
        existingParameters.Add(new AnalyticParameter("Money", User.Gold));

        foreach (var item in existingParameters)
        {
            parameters += item.parameterName + " = " + item.parameterValue + " . ";
        }

        try
        {
            GoogleAnalyticsV3.instance.LogEvent(eventName, parameters, firebaseParameters, 0);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    private static void LogFirebaseEvent(string eventName)
    {
        string parameters = string.Empty;
        string firebaseParameters = string.Empty;

        AnalyticParameter[] analyticParameters = new AnalyticParameter[]
        {
            new AnalyticParameter("UserLevel", SingletonGameObject<User>.Instance.CurrentLevel.levelValue),
            new AnalyticParameter("Crystals", User.Gems),
            new AnalyticParameter("Money", User.Gold)
        };



        foreach (var item in analyticParameters)
        {
            parameters += item.parameterName + " = " + item.parameterValue + " . ";
        }
        // Only this overload also writes the parameter string to the Unity console.
        Debug.Log(parameters);

        try
        {
            GoogleAnalyticsV3.instance.LogEvent(eventName, parameters, firebaseParameters, 0);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
