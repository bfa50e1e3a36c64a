/*
 * Hashes the string's UTF-8 bytes with SHA-256, returning 64 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ET.Core
{
    public static class StringExtensions
    {
        public static string GetSha256Hash(this string value)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(value)));
        }
    }
}
