/*
 * Three message severities, in order: log, warning, error.
 */
using UnityEngine;

internal enum ConsoleMsgType { log, warning, error }
