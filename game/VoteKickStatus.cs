/// <summary>
/// Byte-backed status codes: Update is 0 and Kicked is 1.
/// </summary>
public enum VoteKickStatus : byte { Update, Kicked }
