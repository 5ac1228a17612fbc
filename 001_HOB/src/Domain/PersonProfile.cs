using System.Collections.Generic;

namespace HOB.Domain
{
    /// <summary>
    ///   Коллекция всех данных которые используются для отображения этого раздела на главной экране
    /// </summary>
    public class PersonProfile : DomainObject
    {
        /// <summary>
        ///   Всего игр сыграно
        /// </summary>
        [Field(1)]
        public int GamesPlayed;

        /// <summary>
        ///   Сколько выиграно игр
        /// </summary>
        [Field(2)]
        public int GamesWon;

        /// <summary>
        ///   Быстрый правильный ответ
        /// </summary>
        [Field(3)]
        public int FastestRightResponse;

        public float AverageRightResponseTime => AllRightResponseCount != 0 ? (float)AllRightResponseTime / AllRightResponseCount : 60f;

        /// <summary>
        ///  Суммарное время всех правильных ответов за все время
        /// </summary>
        [Field(5)]
        public int AllRightResponseTime;

        /// <summary>
        ///  Кол-во всех правильных ответов
        /// </summary>
        [Field(6)]
        public int AllRightResponseCount;

        /// <summary>
        ///   Best result in game on time
        /// </summary>
        [Field(7)]
        public float HightScore;

        /// <summary>
        ///   The highest number of victories in a row
        /// </summary>
        [Field(8)]
        public int HighestUnbeatenRunCount = 0;

        /// <summary>
        ///   Current victories in a row
        /// </summary>
        [Field(9)]
        public int CurrentUnbeatenRunCount = 0;

        [Field(10)]
        public List<string> Opponents = new List<string>();

        public PersonProfile()
        {
        }

        public PersonProfile(string id)
        {
            Id = id;
            GamesPlayed = 0;
            GamesWon = 0;
            FastestRightResponse = 60;
            AllRightResponseTime = 0;
            AllRightResponseCount = 0;
        }

        public PersonProfile(PersonProfile other)
        {
            Id = other.Id;
            GamesPlayed = other.GamesPlayed;
            GamesWon = other.GamesWon;
            FastestRightResponse = other.FastestRightResponse;
            AllRightResponseTime = other.AllRightResponseTime;
            AllRightResponseCount = other.AllRightResponseCount;
            HightScore = other.HightScore;
            HighestUnbeatenRunCount = other.HighestUnbeatenRunCount;
            CurrentUnbeatenRunCount = other.CurrentUnbeatenRunCount;
            Opponents = new List<string>(other.Opponents);
        }

        public void CalculateUnbeatenRun(bool isWin)
        {
            if (isWin)
            {
                GamesWon++;
                CurrentUnbeatenRunCount++;

                if (CurrentUnbeatenRunCount > HighestUnbeatenRunCount)
                    HighestUnbeatenRunCount = CurrentUnbeatenRunCount;
            }
            else
            {
                CurrentUnbeatenRunCount = 0;
            }
        }
    }
}
