/*
 * Stand-in of the game's server. The real server is unknown; this protocol is ours, kept to what the
 * game's callers need (ServerConnector, AppTimer, DldBadProfile, DlgRecords, ProfileEventsMonitor,
 * DlgSettings, IAPManager, the boot scene). Everything is kept in memory and lost when it stops.
 *
 * Start:  dotnet run --project stubs/GameServer -- PORT [--app-version V] [--bad-profile USERID] [--balance FILE]
 *   listens on http://127.0.0.1:PORT/ and logs one line per request to standard output.
 *   --app-version V       the app version the balance answer names (default "1.0")
 *   --bad-profile USERID  that player's profile is flagged bad until it is cleared
 *   --balance FILE        the balance JSON sent to the game (read at each request); without it: null
 *
 * Requests: GET /index.php?ACTION&key=value&... (values URL-escaped). Answers are text/plain UTF-8;
 * an unknown action or a missing parameter gets 404 or 400.
 *
 *   time                      -> "UNIXTIME:HASH", the current Unix time in seconds and
 *                                HASH = sha1(sha1(TIME_SALT) + sha1(UNIXTIME)), where sha1 is the lowercase
 *                                hex SHA-1 of the UTF-8 text and TIME_SALT the salt in AppTimer.cs.
 *   balance&userid=U          -> {"appVersion":"V","badProfile":true|false,"balance":<FILE's JSON>|null}
 *                                badProfile is true when U is the flagged player.
 *   record&game=G&score=S&userid=U&name=N&level=L
 *                             -> keeps the player's best score in game G (name and level updated each time;
 *                                an empty name is shown as "Player"), then answers the game's ranking as a
 *                                JSON list of rows (RecordItem.cs)
 *                                {"n":name,"p":rank,"s":score,"sl":1 for the player's own row else 0,"l":level}:
 *                                the first 10 by score (equal scores: the one reached first ranks first); when
 *                                the player ranks lower, a row {"n":"...","p":0,"s":0,"sl":0,"l":0} (only when
 *                                ranks are skipped) and the player's own row follow.
 *   profile&userid=U&data=D   -> keeps the profile; D = base64 of the gzipped profile JSON. Answers "1".
 *   deleteprofile&userid=U    -> deletes the kept profile. Answers "1", or "0" when none was kept.
 *   clearprofile&userid=U&hash=H
 *                             -> H must be sha1(sha1(SALT) + sha1(U)), SALT being the salt in DldBadProfile.cs.
 *                                Then the player's profile and records are deleted and the bad flag dropped.
 *                                Answers "1" (done) or "0" (wrong hash), encrypted as "openssl enc
 *                                -aes-256-cbc -salt -base64" does (MD5 key derivation) with the password
 *                                in DldBadProfile.cs.
 *   iap&userid=U&package=P&product=I&token=T
 *                             -> logs the purchase to check; as a purchase-check stand-in it refuses every one:
 *                                answers "0".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public static class Program
    {
        #region Constants
        // The secrets written in the game's code (AppTimer.cs, DldBadProfile.cs).
        private const string TimeSalt = "YOUR_TIME_SALT";
        private const string ClearProfileSalt = "YOUR_SALT";
        private const string ClearProfilePassword = "YOUR_PASSWORD";

        private const int TopRecordsCount = 10;
        #endregion

        #region State
        private class RecordRow
        {
            public string UserId;
            public string Name;
            public int Level;
            public int Score;
            public long Order;
        }

        private static string s_appVersion = "1.0";
        private static string s_balanceFile;
        private static readonly HashSet<string> s_badProfiles = new HashSet<string>();
        private static readonly Dictionary<int, Dictionary<string, RecordRow>> s_records = new Dictionary<int, Dictionary<string, RecordRow>>();
        private static readonly Dictionary<string, string> s_profiles = new Dictionary<string, string>();
        private static long s_recordOrder;
        #endregion

        public static int Main(string[] args)
        {
            int port;
            if (args.Length == 0 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer PORT [--app-version V] [--bad-profile USERID] [--balance FILE]");
                return 2;
            }

            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--app-version": s_appVersion = args[i + 1]; break;
                    case "--bad-profile": s_badProfiles.Add(args[i + 1]); break;
                    case "--balance": s_balanceFile = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Handle(context);
            }
        }

        #region Requests
        private static void Handle(HttpListenerContext context)
        {
            int status = 200;
            string answer;
            string action = "";
            try
            {
                Dictionary<string, string> query = ParseQuery(context.Request.RawUrl, out action);
                if (context.Request.Url.AbsolutePath != "/index.php")
                {
                    status = 404;
                    answer = "not found";
                }
                else
                {
                    answer = Answer(action, query, ref status);
                }
            }
            catch (ArgumentException e)
            {
                status = 400;
                answer = e.Message;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                status = 500;
                answer = e.Message;
            }

            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + action + " -> " + status + " " + Shorten(answer));

            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Answer(string action, Dictionary<string, string> query, ref int status)
        {
            switch (action)
            {
                case "time":
                    string now = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                    return now + ":" + Sha1(Sha1(TimeSalt) + Sha1(now));

                case "balance":
                    return BalanceAnswer(Param(query, "userid"));

                case "record":
                    return StoreRecord(ParseInt(query, "game"), Param(query, "userid"), Param(query, "name"),
                        ParseInt(query, "level"), ParseInt(query, "score"));

                case "profile":
                    string userId = Param(query, "userid");
                    s_profiles[userId] = Unzip(Param(query, "data"));
                    Console.WriteLine("  profile of " + userId + ": " + s_profiles[userId].Length + " characters");
                    return "1";

                case "deleteprofile":
                    return s_profiles.Remove(Param(query, "userid")) ? "1" : "0";

                case "clearprofile":
                    return Encrypt(ClearProfile(Param(query, "userid"), Param(query, "hash")), ClearProfilePassword);

                case "iap":
                    Console.WriteLine("  purchase to check: user " + Param(query, "userid") + ", package " + Param(query, "package")
                        + ", product " + Param(query, "product") + ", token " + Param(query, "token") + ": refused");
                    return "0";

                default:
                    status = 404;
                    return "unknown action";
            }
        }

        private static string BalanceAnswer(string userId)
        {
            string balance = "null";
            if (s_balanceFile != null)
            {
                balance = File.ReadAllText(s_balanceFile).Trim();
                // Sent as it is, once it is known to be JSON.
                using (JsonDocument.Parse(balance))
                {
                }
            }

            return "{\"appVersion\":" + JsonSerializer.Serialize(s_appVersion)
                + ",\"badProfile\":" + (s_badProfiles.Contains(userId) ? "true" : "false")
                + ",\"balance\":" + balance + "}";
        }

        private static string StoreRecord(int game, string userId, string name, int level, int score)
        {
            Dictionary<string, RecordRow> rows;
            if (!s_records.TryGetValue(game, out rows))
            {
                rows = new Dictionary<string, RecordRow>();
                s_records[game] = rows;
            }

            RecordRow row;
            if (!rows.TryGetValue(userId, out row))
            {
                row = new RecordRow { UserId = userId, Score = int.MinValue };
                rows[userId] = row;
            }
            row.Name = string.IsNullOrEmpty(name) ? "Player" : name;
            row.Level = level;
            if (score > row.Score)
            {
                row.Score = score;
                row.Order = s_recordOrder++;
            }

            List<RecordRow> ranking = rows.Values.OrderByDescending(r => r.Score).ThenBy(r => r.Order).ToList();
            int ownRank = ranking.IndexOf(row) + 1;

            var answer = new List<object>();
            for (int i = 0; i < ranking.Count && i < TopRecordsCount; i++)
            {
                answer.Add(RecordItem(ranking[i], i + 1, userId));
            }
            if (ownRank > TopRecordsCount)
            {
                if (ownRank > TopRecordsCount + 1)
                {
                    answer.Add(new { n = "...", p = 0, s = 0, sl = 0, l = 0 });
                }
                answer.Add(RecordItem(row, ownRank, userId));
            }

            return JsonSerializer.Serialize(answer);
        }

        private static object RecordItem(RecordRow row, int rank, string userId)
        {
            return new { n = row.Name, p = rank, s = row.Score, sl = row.UserId == userId ? 1 : 0, l = row.Level };
        }

        private static string ClearProfile(string userId, string hash)
        {
            if (hash != Sha1(Sha1(ClearProfileSalt) + Sha1(userId)))
            {
                return "0";
            }

            s_profiles.Remove(userId);
            foreach (Dictionary<string, RecordRow> rows in s_records.Values)
            {
                rows.Remove(userId);
            }
            s_badProfiles.Remove(userId);
            return "1";
        }
        #endregion

        #region Helpers
        private static Dictionary<string, string> ParseQuery(string rawUrl, out string action)
        {
            var query = new Dictionary<string, string>();
            action = "";
            int start = rawUrl.IndexOf('?');
            if (start < 0)
            {
                return query;
            }

            foreach (string part in rawUrl.Substring(start + 1).Split('&'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                {
                    if (action == "")
                    {
                        action = WebUtility.UrlDecode(part);
                    }
                    continue;
                }
                query[WebUtility.UrlDecode(part.Substring(0, equals))] = WebUtility.UrlDecode(part.Substring(equals + 1));
            }
            return query;
        }

        private static string Param(Dictionary<string, string> query, string key)
        {
            string value;
            if (!query.TryGetValue(key, out value) || (value == "" && key != "name"))
            {
                throw new ArgumentException("missing parameter " + key);
            }
            return value;
        }

        private static int ParseInt(Dictionary<string, string> query, string key)
        {
            int value;
            if (!int.TryParse(Param(query, key), out value))
            {
                throw new ArgumentException("parameter " + key + " is not a number");
            }
            return value;
        }

        private static string Unzip(string base64)
        {
            try
            {
                using (var input = new MemoryStream(Convert.FromBase64String(base64)))
                using (var gzip = new GZipStream(input, CompressionMode.Decompress))
                using (var reader = new StreamReader(gzip, Encoding.UTF8))
                {
                    string json = reader.ReadToEnd();
                    using (JsonDocument.Parse(json))
                    {
                    }
                    return json;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidDataException || e is JsonException)
            {
                throw new ArgumentException("bad profile data: " + e.Message);
            }
        }

        private static string Sha1(string text)
        {
            return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>
        /// "openssl enc -aes-256-cbc -salt -base64": base64 of "Salted__", an 8-byte random salt and
        /// the AES-256-CBC cipher text (PKCS#7 padding); key and IV from EVP_BytesToKey with MD5, one round.
        /// </summary>
        private static string Encrypt(string plainText, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(8);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);

            var derived = new List<byte>();
            byte[] block = new byte[0];
            while (derived.Count < 48)
            {
                block = MD5.HashData(block.Concat(passwordBytes).Concat(salt).ToArray());
                derived.AddRange(block);
            }

            byte[] cipher;
            using (Aes aes = Aes.Create())
            {
                aes.Key = derived.GetRange(0, 32).ToArray();
                cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), derived.GetRange(32, 16).ToArray(), PaddingMode.PKCS7);
            }

            return Convert.ToBase64String(Encoding.ASCII.GetBytes("Salted__").Concat(salt).Concat(cipher).ToArray());
        }

        private static string Shorten(string text)
        {
            return text.Length <= 120 ? text : text.Substring(0, 120) + "...";
        }
        #endregion
    }
}
