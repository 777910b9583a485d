/*
 * Tracks a page count and the current page, and mirrors them onto an optional row of points and
 * optional prev and next objects. setNumPage rebuilds the row and resets to page 0. Every move
 * goes through setNowPage, which checks the range, marks only the matching point as selected, and
 * shows prev or next only when such a page exists.
 */
using UnityEngine;

public class Pager : MonoBehaviour {
	public GameObjectRow row;
	public GameObject prev;
	public GameObject next;

	private int _numPage;
	private int _nowPage;

	public int getNumPage() {
		return _numPage;
	}

	public void setNumPage(int n) {
		_numPage = n;
		if (row != null) {
			row.setNum(n);
		}
		setNowPage(0);
	}

	public int getNowPage() {
		return _nowPage;
	}

	public void setNowPage(int page) {
		if (!validNowPage(page)) {
			throw new UnityException();
		}
		_nowPage = page;

		if (row != null) {
			for (int i=0; i<getNumPage(); i++) {
				PagerPoint point = row.getGameObject(i).GetComponent<PagerPoint>();
				bool selected    = (i == getNowPage());
				point.setSelected(selected);
			}
		}
		if (prev != null) {
			prev.SetActive(hasPrevPage());
		}
		if (next != null) {
			next.SetActive(hasNextPage());
		}
	}

	public bool hasPrevPage() {
		return !firstPage();
	}

	public bool hasNextPage() {
		return !lastPage();
	}

	public bool firstPage() {
		return getNowPage () == 0;
	}

	public bool lastPage() {
		return getNowPage() >= getNumPage()-1;
	}

	public void toPrevPage() {
		setNowPage(getNowPage()-1);
	}

	public void toNextPage() {
		setNowPage(getNowPage()+1);
	}

	public void toFirstPage() {
		setNowPage(0);
	}

	public void toLastPage() {
		setNowPage(getNumPage()-1);
	}

	private bool validNowPage(int now) {
		// Page 0 counts as valid even when there are zero pages, so setNumPage(0) does not throw.
		return 0<=now && (now<getNumPage() || now==0);
	}

	// Utility
	public static int calculateNumPage(int nTotal, int nPerPage) {
		// Rounds up, so 25 items at 10 per page gives 3 pages.
		return (int)System.Math.Ceiling((1.0 * nTotal / nPerPage));
	}
}
