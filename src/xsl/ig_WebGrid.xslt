<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the grid's XML (see RenderXmlGrid) into HTML tables: one table per Rows element, with a
     header of the band's shown columns, a row per Row, group-by rows across the table, and the
     child rows of a row in a nested table under it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" indent="no"/>

	<xsl:key name="hiddenColumn" match="Band/Column[@hidden='true']" use="concat(../@index, '_', @index)"/>

	<xsl:template match="/UltraWebGrid">
		<xsl:apply-templates select="Rows"/>
		<xsl:apply-templates select="FilterConditions"/>
	</xsl:template>

	<xsl:template match="Rows">
		<xsl:variable name="band" select="@band"/>
		<table border="1" cellspacing="0" cellpadding="2">
			<thead>
				<tr>
					<xsl:for-each select="/UltraWebGrid/Bands/Band[@index=$band]/Column[not(@hidden)]">
						<th><xsl:value-of select="@caption"/></th>
					</xsl:for-each>
				</tr>
			</thead>
			<tbody>
				<xsl:apply-templates select="Row|GroupByRow"/>
			</tbody>
		</table>
	</xsl:template>

	<xsl:template match="Row">
		<xsl:variable name="band" select="../@band"/>
		<xsl:if test="not(@hidden)">
			<tr id="{/UltraWebGrid/@name}_r_{@level}">
				<xsl:for-each select="Cell[not(key('hiddenColumn', concat($band, '_', @column)))]">
					<td><xsl:value-of select="."/></td>
				</xsl:for-each>
			</tr>
			<xsl:if test="@expanded and Rows/*">
				<tr>
					<td colspan="{count(/UltraWebGrid/Bands/Band[@index=$band]/Column[not(@hidden)])}">
						<xsl:apply-templates select="Rows"/>
					</td>
				</tr>
			</xsl:if>
		</xsl:if>
	</xsl:template>

	<xsl:template match="GroupByRow">
		<xsl:variable name="band" select="../@band"/>
		<tr id="{/UltraWebGrid/@name}_gr_{@level}">
			<td colspan="{count(/UltraWebGrid/Bands/Band[@index=$band]/Column[not(@hidden)])}">
				<xsl:value-of select="@text"/>
			</td>
		</tr>
		<xsl:if test="@expanded">
			<xsl:apply-templates select="Rows/Row|Rows/GroupByRow"/>
		</xsl:if>
	</xsl:template>

	<xsl:template match="FilterConditions">
		<select id="{/UltraWebGrid/@name}_filter_{@column}">
			<xsl:for-each select="Condition">
				<option><xsl:value-of select="."/></option>
			</xsl:for-each>
		</select>
	</xsl:template>
</xsl:stylesheet>
