/*
 * Shows an expiry image and title once the configured deadline has passed, checking once at Start.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ExpirationDataController : MonoBehaviour
{
    [SerializeField] Image _timeExpirationImg;
    [SerializeField] Text _title;
    [SerializeField] string _date;
    /// <summary>
    /// This serialized field hides the inherited Behaviour.enabled, so it, not the component's
    /// enabled state, decides whether Start runs the check.
    /// </summary>
    [SerializeField] bool enabled;
    private DateTime _deadLine
    {
        get
        {
            // A mismatch is only logged; DateTime.Parse still runs and throws FormatException if
            // the text cannot be read.
            if (!Regex.IsMatch(_date, @"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$"))
            {
                Debug.LogError("Invalid input format. Please use [YYYY-MM-DD hh:mm:ss] format.");
            }
            return DateTime.Parse(_date);
        }
    }

    void Start()
    {
        if (enabled)
            CheckTimeOut();
    }

    private void CheckTimeOut()
    {
        SetEnabled(false);
        // Compares against local time, so both elements stay hidden until the deadline is earlier
        // than now.
        if (_deadLine < DateTime.Now)
        {
            SetEnabled(true);
        }
    }
    public void SetEnabled(bool b)
    {
        _timeExpirationImg.enabled = b;
        _title.enabled = b;
    }
}
