/*
 * Checks that every concrete ProtocolBase message type, filled with sample values by reflection,
 * survives a byte round trip. Each message is serialized and followed by the terminator, and the
 * joined stream is fed to a TerminatorFilter in 100-byte slices. The filter hands each reassembled
 * frame to a handler that deserializes it. Results are then matched to the originals by type,
 * because they arrive in any order. Each pair is compared by serializing both with a second
 * factory built with a null argument.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using InkPad.Common;
using InkPad.Common.Net;
using InkPad.Common.Net.Facility;
using InkPad.Protocol.WP;
using Xunit;

namespace CalviVel.Tests.Protocol
{
    public class ProtocolFramingTests
    {
        [Fact]
        public void EveryMessageTypeSurvivesSerializeGzipFrameAndSplit()
        {
            var messages = typeof(ProtocolBase).Assembly.GetTypes()
                .Where(t => typeof(ProtocolBase).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (ProtocolBase)Sample(t)).ToList();
            // Guards against reflection finding too few types, which would make the round trip
            // prove little.
            Assert.True(messages.Count >= 29);

            var factory = new BinaryFormatFactory<ProtocolBase>();
            // All frames go into one array, so the filter must find every boundary itself.
            byte[] stream = messages.SelectMany(m => factory.Serialize(m).Concat(StaticValue.Terminator)).ToArray();
            var filter = new TerminatorFilter(StaticValue.Terminator) { MaxBufferSize = 1 << 20 };
            var received = new ConcurrentBag<object>();
            filter.DataReceived += (s, e) =>
            {
                // Failures are stored rather than thrown, because an exception on the event thread
                // would not fail the test, while a stored one still counts and later breaks the
                // match.
                try { received.Add(factory.Deserialize(e.Data, e.Offset, e.Length)); }
                catch (Exception ex) { received.Add(ex); }
            };
            // Slices of 100 bytes split frames across calls and put several small frames in one
            // call. The last slice is shorter: a 250-byte stream gives 100, 100 and 50.
            for (int i = 0; i < stream.Length; i += 100)
                filter.Filter(stream, i, Math.Min(100, stream.Length - i));

            // Polls for up to 10 seconds until as many results as messages have arrived.
            var until = DateTime.Now.AddSeconds(10);
            while (received.Count < messages.Count && DateTime.Now < until) Thread.Sleep(10);
            // events come through BeginInvoke, in any order: match by type
            var plain = new BinaryFormatFactory<ProtocolBase>(null);
            // Exceptions count here too, so a failed frame makes the Single match below fail.
            Assert.Equal(messages.Count, received.Count);
            foreach (var m in messages)
                Assert.Equal(plain.Serialize(m), plain.Serialize(received.OfType<ProtocolBase>().Single(r => r.GetType() == m.GetType())));
        }

        // A message with every member set, built through its shortest constructor.
        static object Sample(Type t)
        {
            if (t == typeof(string)) return "s";
            if (t == typeof(Guid)) return Guid.NewGuid();
            if (t == typeof(bool)) return true;
            if (t == typeof(DateTime)) return new DateTime(2024, 5, 6, 7, 8, 9, 10);
            // Uses the enum's last declared value.
            if (t.IsEnum) return Enum.GetValues(t).Cast<object>().Last();
            // Converts 7.5 to the numeric type, so an int gets 8 (rounded to even) and a float
            // keeps 7.5.
            if (t.IsPrimitive) return Convert.ChangeType(7.5, t);
            // Members typed object get a tuple of lists, a Guid and a string.
            if (t == typeof(object)) return Tuple.Create(new List<int> { 1, 0, 0 }, new List<object> { Guid.NewGuid() }, (object)"");
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                list.Add(Sample(t.GetGenericArguments()[0]));
                return list;
            }
            // The shortest constructor's arguments are themselves built recursively by Sample.
            var ctor = t.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            var obj = ctor.Invoke(ctor.GetParameters().Select(p => Sample(p.ParameterType)).ToArray());
            // Every writable property is then overwritten, so members the constructor left unset
            // are filled too.
            foreach (var p in t.GetProperties().Where(p => p.CanWrite))
                p.SetValue(obj, Sample(p.PropertyType));
            return obj;
        }
    }
}
