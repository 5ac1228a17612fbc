/*
 * Checks that TransferObject.Serialize turns network messages into nothing but primitives,
 * strings, object arrays and byte-keyed dictionaries, and that NetworkMessage.Deserialize turns
 * those back into a message of the same type with its fields intact. One test sends a nested
 * challenge with lists, times and a move, the other a fault message.
 */
using System;
using System.Collections.Generic;
using HOB;
using HOB.Domain;
using HOB.Net;
using HOB.Net.Messages;
using HOB.Net.Messages.GameChallange;
using HOB.Net.Messages.Move;
using Xunit;

namespace HOB.Tests
{
    public class TransferObjectTests
    {
        /// <summary>
        /// Walks the serialized tree recursively and fails on anything else: boxed enums, DateTime
        /// or lists, for example, match no case, so they must be turned into plain values before
        /// they reach the wire.
        /// </summary>
        private static void AssertWireValues(object value)
        {
            switch (value)
            {
                case null: case bool _: case byte _: case short _: case int _: case long _:
                case float _: case double _: case string _:
                    return;
                case object[] items:
                    foreach (var item in items)
                        AssertWireValues(item);
                    return;
                case Dictionary<byte, object> dictionary:
                    foreach (var item in dictionary.Values)
                        AssertWireValues(item);
                    return;
            }

            Assert.Fail("not a wire value: " + value.GetType());
        }

        [Fact]
        public void MessageWithNestedChallengeSurvivesTheWire()
        {
            // Sending a DateTime has to go through a wire type, since DateTime is not one; the
            // assertion below expects the same instant back.
            var start = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var challenge = new GameChallenge("s", "r", LanguageCode.Norwegian)
            {
                LastMoveId = "m", StartWaitingTime = start, VictoryReason = VictoryReason.ManualTermination, WinnerId = "s", Visible = false
            };
            challenge.Sender.Letters = new List<string> { "A", "B" };
            challenge.Sender.Scores = new List<int> { 10, 25 };
            challenge.Sender.Turn = 2;
            challenge.Sender.Show = false;
            // A value above the int range checks that longs keep all their digits.
            challenge.Sender.StartMatchTime = 1234567890123L;
            challenge.Sender.Move = new MoveInfo { Country = "norway", City = "oslo", Fruit = "apple", Animal = "ant", TimeLeft = 42, Turn = 2 };
            var sent = new FindChallengesResponseMessage();
            sent.Waiting.Add(new FindChallengeInfo
            {
                Challenge = challenge, SecondsToWait = 1.5, Player = new Person("s") { Name = "Sam", Avatar = AvatarType.MaleBold, IsShowName = false }
            });

            // The serialized form is checked before it is read back, so a message that round-trips
            // only through non-wire values still fails.
            var wire = TransferObject.Serialize(sent);
            AssertWireValues(wire);
            var back = Assert.IsType<FindChallengesResponseMessage>(NetworkMessage.Deserialize(wire));

            // The message Id must survive the trip as well as its contents.
            Assert.Equal(sent.Id, back.Id);
            // Lists that were left empty when sent are expected back empty, not null.
            Assert.Empty(back.YourTurns);
            Assert.Empty(back.Finished);
            var info = Assert.Single(back.Waiting);
            Assert.Equal(1.5, info.SecondsToWait);
            // Opponent was never set, so it is expected back as null.
            Assert.Null(info.Opponent);
            // IsShowImage was never set and is expected back as true, so its default must survive
            // the trip.
            Assert.Equal(("s", "Sam", AvatarType.MaleBold, false, true), (info.Player.Id, info.Player.Name, info.Player.Avatar, info.Player.IsShowName, info.Player.IsShowImage));
            var got = info.Challenge;
            Assert.Equal((challenge.Id, "m", start, VictoryReason.ManualTermination, "s", false), (got.Id, got.LastMoveId, got.StartWaitingTime, got.VictoryReason, got.WinnerId, got.Visible));
            Assert.Equal(("s", LanguageCode.Norwegian, 2, false, 1234567890123L), (got.Sender.PersonId, got.Sender.Language, got.Sender.Turn, got.Sender.Show, got.Sender.StartMatchTime));
            Assert.Equal(new[] { "A", "B" }, got.Sender.Letters);
            Assert.Equal(new[] { 10, 25 }, got.Sender.Scores);
            var move = got.Sender.Move;
            Assert.Equal(("norway", "oslo", "apple", "ant", 42, 2), (move.Country, move.City, move.Fruit, move.Animal, move.TimeLeft, move.Turn));
            // The recipient was given no data of its own; it still carries the challenge language
            // and Turn 0, and its Move is expected back as null.
            Assert.Equal(("r", LanguageCode.Norwegian, 0), (got.Recipient.PersonId, got.Recipient.Language, got.Recipient.Turn));
            Assert.Null(got.Recipient.Move);
        }

        [Fact]
        public void FaultMessageComesBackAsFaultMessage()
        {
            // Only Code is set, so the test shows that a fault keeps its own type and its Id with
            // no other fields.
            var sent = new FaultMessage { Code = ErrorCode.InvalidRoom };

            var back = Assert.IsType<FaultMessage>(NetworkMessage.Deserialize(TransferObject.Serialize(sent)));

            Assert.Equal(ErrorCode.InvalidRoom, back.Code);
            Assert.Equal(sent.Id, back.Id);
        }
    }
}
