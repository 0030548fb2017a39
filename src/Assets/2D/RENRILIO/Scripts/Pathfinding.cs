/*
 * Finds the cheapest route through a graph of points joined by undirected links, using Dijkstra's
 * method. Vertices and links are added through AddVertex and AddLink. FindPath resets the search
 * fields on every vertex, settles one vertex per round, and then walks the LastVertex chain back
 * from finish to build the route.
 */
using UnityEngine;
using System.Collections.Generic;

public class Link
{
	public Vertex v1;
	public Vertex v2;
}

public class Pathfinding
{
	public List<Vertex> vertexs = new List<Vertex>();
	public List<Link> links = new List<Link>();
	
	public Vertex AddVertex(float x, float y)
    {
		Vertex v = new Vertex();
		v.x = x;
		v.y = y;
		vertexs.Add(v);
		return v;
    }
	
	public void AddLink(Vertex v1, Vertex v2)
    {
		Link l = new Link();
		l.v1 = v1;
		l.v2 = v2;
		links.Add(l);
    }

    public List<Vertex> FindPath(Vertex start, Vertex finish)
    {
        if (start == null || finish == null)
        {
            return null;
        }

		Vertex v;
		for (int i = 0; i < vertexs.Count; i++)
        {
			v = vertexs[i];
            v.Dist = float.MaxValue;
            v.IsVisit = false;
            v.LastVertex = null;
        }
		
        start.Dist = 0.0f;

        bool done = false;
        int count = 0;
        v = null;

        while (!done)
        {
            // Takes the first unvisited vertex as a seed, then the next loop swaps in the
            // unvisited one with the smallest Dist. Unreachable vertices still get picked, with
            // Dist left at float.MaxValue.
            int i = -1;
            for (int j = 0; j < vertexs.Count; j++)
            {
                if (!vertexs[j].IsVisit)
                {
                    i = j;
                    break;
                }
            }

            if (i == -1)
            {
                break; // ничего не нашли!
            }

            for (int j = 0; j < vertexs.Count; j++)
            {
                if (!vertexs[j].IsVisit && vertexs[j].Dist < vertexs[i].Dist)
                {
                    i = j;
                }
            }

			v = vertexs[i];

            // получаем список связанных вершин
            List<Vertex> list = new List<Vertex>();
            // Links have no direction, so a match on either end counts as a neighbour.
            for (int j = 0; j < links.Count; j++)
            {
                Link str = links[j];

                if (str.v1 == v)
                {
                    list.Add(links[j].v2);
                }
                else if (str.v2 == v)
                {
                    list.Add(str.v1);
                }
            }

            for (int j = 0; j < list.Count; j++)
            {
                Vertex g = list[j];
                if (g.IsVisit)
                    continue;

                float dx = v.x - g.x;
                float dy = v.y - g.y;
                float len = Mathf.Sqrt(dx * dx + dy * dy);
                // Cost is the straight-line length plus the Resistance of both ends: going from
                // (0,0) with Resistance 1 to (3,4) with Resistance 2 gives 5 + 1 + 2 = 8.
                len = len + g.Resistance + v.Resistance;
                if (v.Dist + len < g.Dist)
                {
                    g.Dist = v.Dist + len;
                    g.LastVertex = v;
                }
            }

            v.IsVisit = true;

            // обезопашивание от бесконечного цикла
            if (++count > 1000) 
            {
                done = true;
            }
        }

        // Finish keeps float.MaxValue only if no relaxation reached it.
        if (finish.Dist >= float.MaxValue)
        {
            return null;
        }

        // находим в обратном порядке путь
        List<Vertex> tempList = new List<Vertex>();
        // The chain is followed until it reaches start or runs out, and start itself is never
        // added. The reversed list therefore runs from the vertex after start through finish. When
        // start equals finish, the list holds just that vertex.
        while (true)
        {
            for (int j = 0; j < vertexs.Count; j++)
            {
                if (vertexs[j] == finish)
                {
					tempList.Add(vertexs[j]);
                    if (vertexs[j].LastVertex != null)
                    {
                        finish = vertexs[j].LastVertex;
                    }
                    else
                    {
                        finish = null;
                    }
                    break;
                }
            }

            if (finish == null || finish == start)
            {
                break;
            }
        }

        List<Vertex> tl = new List<Vertex>();
        for (int j = tempList.Count - 1; j >= 0; j--)
        {
            tl.Add(tempList[j]);
        }

        return tl;
    }
}
