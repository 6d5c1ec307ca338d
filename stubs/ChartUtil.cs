// Stand-in for the chart asset (ChartUtil), with only the members that the scripts in src/ use. There
// is no renderer: UpdateChart prints the categories and each series' values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartUtil
{
    public class Data
    {
        public float value;

        public Data(float value)
        {
            this.value = value;
        }
    }

    public class Series
    {
        public string name;
        public List<Data> data = new List<Data>();
        public bool show = true;
    }

    public class ChartData : MonoBehaviour
    {
        public List<Series> series = new List<Series>();
        public List<string> categories = new List<string>();
    }

    public class ChartOptions : MonoBehaviour
    {
        public class Legend
        {
            public int horizontalRows = 1;
        }

        public Legend legend = new Legend();
    }

    public class Chart : MonoBehaviour
    {
        public void UpdateChart()
        {
            ChartData chartData = GetComponent<ChartData>();
            Console.WriteLine("Chart: " + string.Join(" | ", chartData.categories));
            foreach (Series s in chartData.series)
            {
                List<string> values = new List<string>();
                foreach (Data d in s.data)
                    values.Add(d.value.ToString());
                Console.WriteLine("  " + s.name + ": " + string.Join(" | ", values) + (s.show ? "" : " (hidden)"));
            }
        }
    }
}
