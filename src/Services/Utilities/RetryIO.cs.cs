/*
 * Wraps common File and Directory calls so that each is tried up to MAX_ATTEMPTS times, sleeping a
 * little longer after each failure. Every public method passes the library call to one of three
 * runners, chosen by parameter count and return type, and the last failure is rethrown to the
 * caller. Only the single-argument void runner, which Delete alone uses, logs the method name,
 * argument and target before rethrowing. The waits use Thread.Sleep and so block the calling
 * thread.
 */
using System;
using System.IO;
using System.Threading;
using Alsanor.Services.ErrorAnalytics;
using System.Collections.Generic;

namespace Alsanor.Services.Utilities
{
    public static class RetryIO
    {
        private const int MAX_ATTEMPTS = 5;
        private const int BASE_WAIT_PERIOD_MS = 20;

        public static bool Exists(string fileToCheck)
        {
            // File.Exists returns false rather than throwing for a bad or missing path, so this
            // call rarely retries.
            return RunIOMethodWithReturn<bool>(File.Exists, fileToCheck);
        }

        public static bool DirectoryExists(string dirToCheck)
        {
            return RunIOMethodWithReturn<bool>(Directory.Exists, dirToCheck);
        }

        public static FileStream Create(string fileToCreate)
        {
            // The returned stream belongs to the caller, who must dispose it; the same holds for
            // OpenText.
            return RunIOMethodWithReturn<FileStream>(File.Create, fileToCreate);
        }

        public static DirectoryInfo CreateDirectory(string dir)
        {
            return RunIOMethodWithReturn<DirectoryInfo>(Directory.CreateDirectory, dir);
        }

        public static void Delete(string fileToDelete)
        {
            RunIOMethod(File.Delete, fileToDelete);
        }

        public static void DeleteDirectory(string dir, bool recursive)
        {
            RunIOMethod(Directory.Delete, dir, recursive);
        }

        public static string[] GetFiles(string dir)
        {
            return RunIOMethodWithReturn<string[]>(Directory.GetFiles, dir);
        }

        public static string[] GetFiles(string dir, string searchPattern)
        {
            // Only the directory goes through the runner; the search pattern is captured by the
            // lambda.
            return RunIOMethodWithReturn<string[]>(d => Directory.GetFiles(d, searchPattern), dir);
        }

        public static string[] GetFiles(string dir, string searchPattern, SearchOption searchOption)
        {
            return RunIOMethodWithReturn<string[]>(d => Directory.GetFiles(d, searchPattern, searchOption), dir);
        }

        public static string[] GetDirectories(string dir)
        {
            return RunIOMethodWithReturn<string[]>(Directory.GetDirectories, dir);
        }

        public static void Move(string sourceFile, string destFile)
        {
            RunIOMethod(File.Move, sourceFile, destFile);
        }

        public static void WriteAllText(string file, string text)
        {
            RunIOMethod(File.WriteAllText, file, text);
        }

        public static void WriteAllBytes(string file, byte[] bytes)
        {
            RunIOMethod(File.WriteAllBytes, file, bytes);
        }

        public static string ReadAllText(string file)
        {
            return RunIOMethodWithReturn<string>(File.ReadAllText, file);
        }

        public static StreamReader OpenText(string file)
        {
            return RunIOMethodWithReturn<StreamReader>(File.OpenText, file);
        }

        public static long LengthOfFile(string file)
        {
            // A missing file makes FileInfo.Length throw, so the call is retried and the exception
            // finally rethrown.
            return RunIOMethodWithReturn(f => new FileInfo(f).Length, file);
        }

        private static void RunIOMethod<T>(Action<T> ioMethod, T param)
        {
            for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++)
            {
                try
                {
                    ioMethod(param);
                    // Success leaves the loop at once, and no sleep follows the last attempt.
                    break;
                }
                catch (Exception e)
                {
                    if (attempt >= MAX_ATTEMPTS - 1)
                    {
                        Dictionary<string, object> additional = new Dictionary<string, object>
                        {
                            { "method", ioMethod.Method.Name },
                            { "file", Convert.ToString(param) },
                            { "target", Convert.ToString(ioMethod.Target) }
                        };
                        Log.Error(e, null, additional);
                        // A bare throw keeps the original exception and its stack trace.
                        throw;
                    }
                    // Waits 0, 20, 40 and 60 ms after the first four failures, 120 ms in all,
                    // before the fifth attempt; if that fails, the exception is rethrown.
                    Thread.Sleep(attempt * BASE_WAIT_PERIOD_MS);
                    continue;
                }
            }
        }

        private static void RunIOMethod<T, K>(Action<T, K> ioMethod, T param1, K param2)
        {
            for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++)
            {
                try
                {
                    ioMethod(param1, param2);
                    break;
                }
                catch
                {
                    if (attempt >= MAX_ATTEMPTS - 1)
                    {
                        // Rethrows without logging, unlike the single-argument runner.
                        throw;
                    }
                    Thread.Sleep(attempt * BASE_WAIT_PERIOD_MS);
                    continue;
                }
            }
        }

        private static T RunIOMethodWithReturn<T>(Func<string, T> ioMethod, string param)
        {
            for (int attempt = 0; attempt < MAX_ATTEMPTS; attempt++)
            {
                try
                {
                    // Returning inside the try ends the loop on the first success.
                    return ioMethod(param);
                }
                catch
                {
                    if (attempt >= MAX_ATTEMPTS - 1)
                    {
                        throw;
                    }
                    Thread.Sleep(attempt * BASE_WAIT_PERIOD_MS);
                    continue;
                }
            }
            // C# needs every path to end in a return or throw. The loop returns or rethrows by its
            // last attempt, so this line only meets that rule.
            throw new IOException("Should be impossible to reach");
        }
    }
}
